namespace AlteLor.Modules.CyroRen.Components.Services
{
	using System;
	using System.Collections.Generic;

	using AlteLor.Modules.CyroRen.TransferObjects;

	/// <summary>
	/// Methods and properties of language service.
	/// </summary>
	public interface ILanguageService
    {
        /// <summary>
        /// Gets all.
        /// </summary>
        /// <param name="companyId">The company identifier.</param>
        /// <returns>A collection of language</returns>
        IEnumerable<LanguageDto> GetAll(Guid companyId);

		/// <summary>
		/// Gets language by identifier.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <returns>A collection of language</returns>
		LanguageDto GetById(Guid id);

		/// <summary>
		/// Saves the specified company identifier.
		/// </summary>
		/// <param name="companyId">The company identifier.</param>
		/// <param name="languageDto">The language dto.</param>
		/// <returns>The language identifier</returns>
		Guid Save(Guid companyId, LanguageDto languageDto);

		/// <summary>
		/// Deletes the language by identifier.
		/// </summary>
		/// <param name="languageId">The language identifier.</param>
		/// <returns><c>true</c> if successfully deleted, otherwise</returns>
		bool Delete(Guid languageId);
    }
}
