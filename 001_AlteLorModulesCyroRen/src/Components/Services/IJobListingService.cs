namespace AlteLor.Modules.CyroRen.Components.Services
{
    using System;
    using System.Collections.Generic;

    using AlteLor.Modules.CyroRen.TransferObjects;

	/// <summary>
	/// Methods and properties of job listing service.
	/// </summary>
    public interface IJobListingService
	{
		/// <summary>
		/// Gets all.
		/// </summary>
		/// <param name="companyId">The company identifier.</param>
		/// <returns>A collection of job listing</returns>
		IEnumerable<JobListingDto> GetAll(Guid companyId);

        /// <summary>
        /// Gets all.
        /// </summary>
        /// <param name="companyId">The company identifier.</param>
        /// <param name="languageCode">The language code.</param>
        /// <returns>A collection of job listing</returns>
        IEnumerable<JobListingDto> GetAll(Guid companyId, string languageCode);

		/// <summary>
		/// Gets the listings.
		/// </summary>
		/// <param name="companyId">The company identifier.</param>
		/// <param name="languageCode">The language code.</param>
		/// <param name="areas">The areas.</param>
		/// <param name="categories">The categories.</param>
		/// <param name="types">The types.</param>
		/// <returns>A collection of job listing</returns>
		IEnumerable<JobListingDto> GetListings(Guid companyId, string languageCode, List<FilterIdDto> areas, List<FilterIdDto> categories, List<FilterIdDto> types);

        /// <summary>
        /// Gets job listing by identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>A collection of job listing</returns>
        JobListingDto GetById(Guid id);

        /// <summary>
        /// Gets the listing.
        /// </summary>
        /// <param name="companyId">The company identifier.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="languageCode">The language code.</param>
        /// <returns>A collection of job listing</returns>
        JobListingDto GetListing(Guid companyId, Guid id, string languageCode);

        /// <summary>
        /// Saves the specified company identifier.
        /// </summary>
        /// <param name="companyId">The company identifier.</param>
        /// <param name="jobListingDto">The job listing dto.</param>
        /// <returns>The job listing identifier</returns>
        Guid Save(Guid companyId, JobListingDto jobListingDto);

        /// <summary>
        /// Copies the specified listing identifier.
        /// </summary>
        /// <param name="listingId">The listing identifier.</param>
        /// <param name="languages">The languages.</param>
        void Copy(Guid listingId, List<LanguageDto> languages);

        /// <summary>
        /// Deletes the specified listing identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns><c>true</c> if successfully deleted, otherwise</returns>
        bool Delete(Guid id);

        /// <summary>
        /// Counts the by area identifier.
        /// </summary>
        /// <param name="areaId">The area identifier.</param>
        /// <param name="companyId">The company identifier.</param>
        /// <param name="languageCode">The language code.</param>
        /// <returns>The count</returns>
        int CountByAreaId(Guid areaId, Guid companyId, string languageCode);

        /// <summary>
        /// Counts the by area level identifier.
        /// </summary>
        /// <param name="areaLevelId">The area level identifier.</param>
        /// <param name="companyId">The company identifier.</param>
        /// <param name="languageCode">The language code.</param>
        /// <returns>The count</returns>
        int CountByAreaLevelId(Guid areaLevelId, Guid companyId, string languageCode);

        /// <summary>
        /// Counts the by job category identifier.
        /// </summary>
        /// <param name="jobCategoryId">The job category identifier.</param>
        /// <returns>The count</returns>
        int CountByJobCategoryId(Guid jobCategoryId);

        /// <summary>
        /// Counts the by job type identifier.
        /// </summary>
        /// <param name="jobTypeId">The job type identifier.</param>
        /// <returns>The count</returns>
        int CountByJobTypeId(Guid jobTypeId);

        /// <summary>
        /// Gets the job listing file.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="languageCode">The language code.</param>
        /// <returns>A collection of byte</returns>
        byte[] GetJobListingFile(Guid id, string languageCode);
    }
}
