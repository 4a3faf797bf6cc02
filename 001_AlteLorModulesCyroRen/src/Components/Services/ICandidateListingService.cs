namespace AlteLor.Modules.CyroRen.Components.Services
{
    using System;
    using System.Collections.Generic;

    using AlteLor.Modules.CyroRen.TransferObjects;

    /// <summary>
    /// Methods and properties of candidate listing service.
    /// </summary>
    public interface ICandidateListingService
    {
        /// <summary>
        /// Gets all.
        /// </summary>
        /// <param name="candidateId">The candidate identifier.</param>
        /// <returns>A collection of candidate listing</returns>
        IEnumerable<CandidateListingDto> GetAll(Guid candidateId);

        /// <summary>
        /// Gets all.
        /// </summary>
        /// <param name="listingId">The listing identifier.</param>
        /// <returns>A collection of candidate listing</returns>
        IEnumerable<CandidateListingDto> GetAllByListingId(Guid listingId);

		/// <summary>
		/// Gets candidate listing by identifier.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <returns>A collection of candidate listing</returns>
		CandidateListingDto GetById(Guid id);
		
		/// <summary>
		/// Creates the specified candidate identifier.
		/// </summary>
		/// <param name="candidateId">The candidate identifier.</param>
		/// <param name="candidateListingDto">The candidate listing dto.</param>
		/// <returns>The candidate listing identifier</returns>
		Guid Create(Guid candidateId, CandidateListingDto candidateListingDto);

		/// <summary>
		/// Updates the specified candidate listing dto.
		/// </summary>
		/// <param name="candidateListingDto">The candidate listing dto.</param>
		/// <returns>The candidate listing identifier</returns>
		Guid Update(CandidateListingDto candidateListingDto);

        /// <summary>
        /// Updates the status.
        /// </summary>
        /// <param name="candidateId">The candidate identifier.</param>
        /// <param name="listingId">The listing identifier.</param>
        /// <param name="statusId">The status identifier.</param>
        void UpdateStatus(Guid candidateId, Guid listingId, int statusId);

        /// <summary>
        /// Deletes the candidate listing by identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns><c>true</c> if successfully deleted, otherwise</returns>
		bool Delete(Guid id);

        /// <summary>
        /// Deletes the candidate listings by candidate identifier.
        /// </summary>
        /// <param name="candidateId">The candidate identifier.</param>
        /// <returns><c>true</c> if successfully deleted, otherwise</returns>
        bool DeleteByCandidateId(Guid candidateId);

        /// <summary>
        /// Deletes the candidate listings by listing identifier.
        /// </summary>
        /// <param name="listingId">The listing identifier.</param>
        /// <returns><c>true</c> if successfully deleted, otherwise</returns>
        bool DeleteByListingId(Guid listingId);
    }
}
