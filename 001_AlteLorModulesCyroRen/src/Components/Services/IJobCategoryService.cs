namespace AlteLor.Modules.CyroRen.Components.Services
{
    using System;
    using System.Collections.Generic;

    using AlteLor.Modules.CyroRen.TransferObjects;

	/// <summary>
	/// Methods and properties of job category service.
	/// </summary>
    public interface IJobCategoryService
    {
        /// <summary>
        /// Gets the categories.
        /// </summary>
        /// <param name="companyId">The company identifier.</param>
        /// <param name="languageCode">The language code.</param>
        /// <returns>A collection of job category</returns>
		IEnumerable<JobCategoryDto> GetCategories(Guid companyId, string languageCode);

		/// <summary>
		/// Gets all.
		/// </summary>
		/// <param name="companyId">The company identifier.</param>
		/// <returns>A collection of job category</returns>
		IEnumerable<JobCategoryDto> GetAll(Guid companyId);

		/// <summary>
		/// Gets job category by identifier.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <returns>A collection of job category</returns>
		JobCategoryDto GetById(Guid id);

        /// <summary>
        /// Gets the job category.
        /// </summary>
        /// <param name="jobCategoryId">The job category identifier.</param>
        /// <param name="languageCode">The language code.</param>
        /// <returns>A collection of job category</returns>
        JobCategoryDto GetJobCategory(Guid? jobCategoryId, string languageCode);

        /// <summary>
        /// Creates default job categories.
        /// </summary>
        /// <param name="companyId">The company identifier.</param>
        /// <param name="languageCode">The language code.</param>
        void AddLanguage(Guid companyId, string languageCode);

		/// <summary>
		/// Creates job categories.
		/// </summary>
		/// <param name="companyId">The company identifier.</param>
		/// <param name="jobCategoryDtos">The job category dto.</param>
		void Create(Guid companyId, List<JobCategoryDto> jobCategoryDtos);

		/// <summary>
		/// Updates the specified company identifier.
		/// </summary>
		/// <param name="companyId">The company identifier.</param>
		/// <param name="jobCategoryDto">The job category dto.</param>
		void Update(Guid companyId, JobCategoryDto jobCategoryDto);

		/// <summary>
		/// Deletes the job category.
		/// </summary>
		/// <param name="jobCategoryId">The job category identifier.</param>
		/// <returns><c>true</c> if successfully deleted, otherwise</returns>
		bool Delete(Guid jobCategoryId);

		/// <summary>
		/// Deletes the job categories.
		/// </summary>
		/// <param name="companyId">The company identifier.</param>
		/// <param name="languageCode">The language code.</param>
		/// <returns><c>true</c> if successfully deleted, otherwise</returns>
		bool Delete(Guid companyId, string languageCode);

		/// <summary>
		/// Deletes the job categories.
		/// </summary>
		/// <param name="companyId">The company identifier.</param>
		/// <returns><c>true</c> if successfully deleted, otherwise</returns>
		bool DeleteAll(Guid companyId);

        /// <summary>
        /// Determines whether the specified job category identifier is in use.
        /// </summary>
        /// <param name="jobCategoryId">The job category identifier.</param>
        /// <returns><c>true</c> if the specified job category identifier is in use, otherwise</returns>
        bool IsInUse(Guid jobCategoryId);
    }
}
