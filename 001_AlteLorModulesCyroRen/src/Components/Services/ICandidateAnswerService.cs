namespace AlteLor.Modules.CyroRen.Components.Services
{
    using System;
    using System.Collections.Generic;

    using AlteLor.Modules.CyroRen.TransferObjects;

	/// <summary>
	/// Methods and properties of candidate answer service.
	/// </summary>
    public interface ICandidateAnswerService
    {
        /// <summary>
        /// Gets the application answers.
        /// </summary>
        /// <param name="candidateId">The candidate identifier.</param>
        /// <param name="languageCode">The language code.</param>
        /// <returns>A collection of candidate answer</returns>
        IEnumerable<ApplicationAnswerDto> GetApplicationAnswers(Guid candidateId, string languageCode);

        /// <summary>
        /// Gets the candidates.
        /// </summary>
        /// <param name="applicationAnswerId">The application answer identifier.</param>
        /// <returns>A collection of candidate answer</returns>
        IEnumerable<CandidateDto> GetCandidates(Guid applicationAnswerId);

		/// <summary>
		/// Gets candidate answer by identifier.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <returns>A collection of candidate answer</returns>
		CandidateAnswerDto GetById(Guid id);

        /// <summary>
        /// Creates the specified candidate answer dto.
        /// </summary>
        /// <param name="candidateAnswerDto">The candidate answer dto.</param>
        /// <returns>The candidate answer identifier</returns>
        Guid Save(CandidateAnswerDto candidateAnswerDto);

		/// <summary>
		/// Deletes the specified identifier.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <returns><c>true</c> if successfully deleted, otherwise</returns>
		bool Delete(Guid id);

        /// <summary>
        /// Deletes all candidate answers by candidate identifier.
        /// </summary>
        /// <param name="candidateId">The candidate identifier.</param>
        /// <returns><c>true</c> if successfully deleted, otherwise</returns>
        bool DeleteByCandidateId(Guid candidateId);

        /// <summary>
        /// Deletes all candidate answers by application answer identifier.
        /// </summary>
        /// <param name="applicationAnswerId">The application answer identifier.</param>
        /// <returns><c>true</c> if successfully deleted, otherwise</returns>
        bool DeleteByAnswerId(Guid applicationAnswerId);
    }
}
