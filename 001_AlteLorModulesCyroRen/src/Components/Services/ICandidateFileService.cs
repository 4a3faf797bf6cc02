namespace AlteLor.Modules.CyroRen.Components.Services
{
	using System;
	using System.Collections.Generic;

	using AlteLor.Modules.CyroRen.TransferObjects;

	/// <summary>
	/// Methods and properties of candidate file service.
	/// </summary>
	public interface ICandidateFileService 
	{
		/// <summary>
		/// Gets all.
		/// </summary>
		/// <param name="candidateId">The candidate identifier.</param>
		/// <param name="communicationId">The communication identifier.</param>
		/// <returns>A collection of candidate file item</returns>
		IEnumerable<CandidateFileDto> GetAll(Guid candidateId, Guid communicationId);

		/// <summary>
		/// Gets the candidate file by identifier.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <returns>A collection of candidate file item</returns>
		CandidateFileDto GetById(Guid id);

		/// <summary>
		/// Creates the candidate file.
		/// </summary>
		/// <param name="candidateId">The candidate identifier.</param>
		/// <param name="candidateFileDto">The candidate file dto.</param>
		/// <returns>The candidate file identifier</returns>
		Guid Create(Guid candidateId, CandidateFileDto candidateFileDto);

		/// <summary>
		/// Deletes the candidate file by identifier.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <returns><c>true</c> if successfully deleted, otherwise</returns>
		bool Delete(Guid id);

		/// <summary>
		/// Deletes the specified communication identifier.
		/// </summary>
		/// <param name="candidateId">The candidate identifier.</param>
		/// <param name="communicationId">The communication identifier.</param>
		/// <returns><c>true</c> if successfully deleted, otherwise</returns>
		bool Delete(Guid candidateId, Guid communicationId);
	}
}
