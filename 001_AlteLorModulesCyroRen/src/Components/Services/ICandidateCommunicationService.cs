using System;

using AlteLor.Modules.CyroRen.TransferObjects;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    using System.Collections.Generic;

    /// <summary>
    /// Methods and properties of candidate communication service.
    /// </summary>
    public interface ICandidateCommunicationService
    {
        /// <summary>
        /// Gets all.
        /// </summary>
        /// <param name="candidateId">The candidate identifier.</param>
        /// <param name="listingId">The listing identifier.</param>
        /// <returns>A collection of candidate communication</returns>
        IEnumerable<CandidateCommunicationDto> GetAll(Guid candidateId, Guid listingId);

		/// <summary>
		/// Gets the candidate communication by identifier.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <returns>A collection of candidate communication</returns>
		CandidateCommunicationDto GetById(Guid id);
        
        /// <summary>
        /// Creates the specified candidate identifier.
        /// </summary>
        /// <param name="candidateId">The candidate identifier.</param>
        /// <param name="candidateCommunicationDto">The candidate communication dto.</param>
        /// <returns>The candidate communication identifier</returns>
        Guid Create(Guid candidateId, CandidateCommunicationDto candidateCommunicationDto);

		/// <summary>
		/// Deletes the candidate communication by identifier.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <returns><c>true</c> if successfully deleted, otherwise</returns>
		bool Delete(Guid id);

        /// <summary>
        /// Deletes the candidate communication by candidate identifier.
        /// </summary>
        /// <param name="candidateId">The candidate identifier.</param>
        /// <returns><c>true</c> if successfully deleted, otherwise</returns>
        bool DeleteByCandidateId(Guid candidateId);
    }
}
