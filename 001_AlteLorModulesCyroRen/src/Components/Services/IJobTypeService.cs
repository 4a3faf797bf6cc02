namespace AlteLor.Modules.CyroRen.Components.Services
{
    using System;
    using System.Collections.Generic;

    using AlteLor.Modules.CyroRen.TransferObjects;

	/// <summary>
	/// Methods and properties of job type service.
	/// </summary>
    public interface IJobTypeService
    {
        /// <summary>
        /// Gets the types.
        /// </summary>
        /// <param name="companyId">The company identifier.</param>
        /// <param name="languageCode">The language code.</param>
        /// <returns>A collection of job type</returns>
        IEnumerable<JobTypeDto> GetTypes(Guid companyId, string languageCode);

        /// <summary>
        /// Gets all.
        /// </summary>
        /// <param name="companyId">The company identifier.</param>
        /// <returns>A collection of job type</returns>
        IEnumerable<JobTypeDto> GetAll(Guid companyId);

		/// <summary>
		/// Gets job type by identifier.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <returns>A collection of job type</returns>
		JobTypeDto GetById(Guid id);

        /// <summary>
        /// Gets the job type.
        /// </summary>
        /// <param name="jobTypeId">The job type identifier.</param>
        /// <param name="languageCode">The language code.</param>
        /// <returns>A collection of job type</returns>
        JobTypeDto GetJobType(Guid? jobTypeId, string languageCode);

        /// <summary>
        /// Creates default job types.
        /// </summary>
        /// <param name="companyId">The company identifier.</param>
        /// <param name="languageCode">The language code.</param>
        void AddLanguage(Guid companyId, string languageCode);

		/// <summary>
		/// Creates job types.
		/// </summary>
		/// <param name="companyId">The company identifier.</param>
		/// <param name="jobTypeDtos">The job type dto.</param>
		void Create(Guid companyId, List<JobTypeDto> jobTypeDtos);

		/// <summary>
		/// Updates the specified company identifier.
		/// </summary>
		/// <param name="companyId">The company identifier.</param>
		/// <param name="jobTypeDto">The job type dto.</param>
		void Update(Guid companyId, JobTypeDto jobTypeDto);

		/// <summary>
		/// Deletes the specified job type identifier.
		/// </summary>
		/// <param name="jobTypeId">The job type identifier.</param>
		/// <returns><c>true</c> if successfully deleted, otherwise</returns>
		bool Delete(Guid jobTypeId);

		/// <summary>
		/// Deletes the specified company identifier.
		/// </summary>
		/// <param name="companyId">The company identifier.</param>
		/// <param name="languageCode">The language code.</param>
		/// <returns><c>true</c> if successfully deleted, otherwise</returns>
		bool Delete(Guid companyId, string languageCode);

		/// <summary>
		/// Deletes all job types.
		/// </summary>
		/// <param name="companyId">The company identifier.</param>
		/// <returns><c>true</c> if successfully deleted, otherwise</returns>
		bool DeleteAll(Guid companyId);

        /// <summary>
        /// Determines whether the specified job type identifier is in use.
        /// </summary>
        /// <param name="jobTypeId">The job type identifier.</param>
        /// <returns><c>true</c> if in use, otherwise</returns>
        bool IsInUse(Guid jobTypeId);
    }
}
