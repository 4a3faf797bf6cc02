namespace AlteLor.Modules.CyroRen.Components.Services
{
	using System;
	using System.Collections.Generic;

	using AlteLor.Modules.CyroRen.TransferObjects;

	/// <summary>
	/// Methods and properties of application answer service.
	/// </summary>
    public interface IApplicationAnswerService
    {
		/// <summary>
		/// Gets the application answers.
		/// </summary>
		/// <param name="applicationQuestionId">The application question identifier.</param>
		/// <param name="languageCode">The language code.</param>
		/// <returns>A collection of application answer</returns>
		IEnumerable<ApplicationAnswerDto> GetApplicationAnswers(Guid applicationQuestionId, string languageCode);

		/// <summary>
		/// Gets the application answer by identifier.
		/// </summary>
		/// <param name="applicationAnswerId">The application answer identifier.</param>
		/// <param name="languageCode">The language code.</param>
		/// <returns>A collection of application answer</returns>
		ApplicationAnswerDto GetApplicationAnswerById(Guid applicationAnswerId, string languageCode);

		/// <summary>
		/// Gets application answer by identifier.
		/// </summary>
		/// <param name="id">The application answer identifier.</param>
		/// <returns>A collection of application answer</returns>
		ApplicationAnswerDto GetById(Guid id);

		/// <summary>
		/// Saves the specified application question identifier.
		/// </summary>
		/// <param name="companyId">The company identifier.</param>
		/// <param name="applicationAnswerDto">The application answer dto.</param>
		/// <returns>The application answer identifier</returns>
		Guid Save(Guid companyId, ApplicationAnswerDto applicationAnswerDto);

		/// <summary>
		/// Moves the specified move up.
		/// </summary>
		/// <param name="moveUp">if set to <c>true</c> [move up].</param>
		/// <param name="applicationAnswerDto">The application answer dto.</param>
		/// <returns>The application answer identifier.</returns>
		Guid Move(bool moveUp, ApplicationAnswerDto applicationAnswerDto);

		/// <summary>
		/// Deletes application answer by identifier.
		/// </summary>
		/// <param name="applicationAnswerId">The application answer identifier.</param>
		/// <returns><c>true</c> if successfully deleted, otherwise</returns>
		bool Delete(Guid applicationAnswerId);

		/// <summary>
		/// Deletes all application answers by question identifier.
		/// </summary>
		/// <param name="applicationQuestionId">The application question identifier.</param>
		/// <returns><c>true</c> if successfuly deleted, otherwise</returns>
		bool DeleteAll(Guid applicationQuestionId);
    }
}
