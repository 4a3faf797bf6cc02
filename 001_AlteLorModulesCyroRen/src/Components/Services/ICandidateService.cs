namespace AlteLor.Modules.CyroRen.Components.Services
{
    using System;
    using System.Collections.Generic;

    using AlteLor.Modules.CyroRen.TransferObjects;

	/// <summary>
	/// Methods and properties of candidate service.
	/// </summary>
	public interface ICandidateService 
    {
        /// <summary>
        /// Gets all.
        /// </summary>
        /// <param name="companyId">The company identifier.</param>
        /// <param name="statusId">The status identifier.</param>
        /// <returns>A collection of candidate</returns>
        IEnumerable<CandidateDto> GetAll(Guid companyId, int statusId);

		/// <summary>
		/// Gets the candidate by identifier.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <returns>A collection of candidate</returns>
		CandidateDto GetById(Guid id);

		/// <summary>
		/// Creates the specified company identifier.
		/// </summary>
		/// <param name="companyId">The company identifier.</param>
		/// <param name="candidateDto">The candidate dto.</param>
		/// <returns>The candidate identifier</returns>
		Guid Create(Guid companyId, CandidateDto candidateDto);

		/// <summary>
		/// Updates the specified candidate dto.
		/// </summary>
		/// <param name="candidateDto">The candidate dto.</param>
		/// <returns>The candidate identifier</returns>
		Guid Update(CandidateDto candidateDto);

        /// <summary>
        /// Updates the last activity.
        /// </summary>
        /// <param name="candidateId">The candidate identifier.</param>
        void UpdateLastActivity(Guid candidateId);

		/// <summary>
		/// Deletes the candidate by identifier.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <returns><c>true</c> if successfully deleted, otherwise</returns>
		bool Delete(Guid id);

		/// <summary>
		/// Deletes the candidate by company identifier.
		/// </summary>
		/// <param name="companyId">The company identifier.</param>
		/// <returns><c>true</c> if successfully deleted, otherwise</returns>
		bool DeleteByCompanyId(Guid companyId);

		/// <summary>
		/// Determines whether the specified company identifier exists.
		/// </summary>
		/// <param name="companyId">The company identifier.</param>
		/// <param name="emailAddress">The email address.</param>
		/// <returns><c>true</c> if exists, otherwise</returns>
		bool Exist(Guid companyId, string emailAddress);

		/// <summary>
		/// Gets the candidate by email.
		/// </summary>
		/// <param name="companyId">The company identifier.</param>
		/// <param name="emailAddress">The email address.</param>
		/// <returns>A collection of candidate</returns>
		CandidateDto GetByEmail(Guid companyId, string emailAddress);

        /// <summary>
        /// Gets the candidate list file.
        /// </summary>
        /// <param name="companyId">The company identifier.</param>
        /// <param name="statusId">The status identifier.</param>
        /// <returns>A collection of candidate</returns>
        byte[] GetCandidateListFile(Guid companyId, int statusId);
    }
}
