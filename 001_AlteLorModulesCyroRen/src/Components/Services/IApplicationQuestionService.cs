namespace AlteLor.Modules.CyroRen.Components.Services
{
    using System;
    using System.Collections.Generic;

    using AlteLor.Modules.CyroRen.TransferObjects;

	/// <summary>
	/// Methods and properties of application question service.
	/// </summary>
	public interface IApplicationQuestionService
    {
        /// <summary>
        /// Gets the application questions.
        /// </summary>
        /// <param name="questionGroupId">The question group identifier.</param>
        /// <param name="languageCode">The language code.</param>
        /// <returns>A collection of application question</returns>
        IEnumerable<ApplicationQuestionDto> GetApplicationQuestions(Guid questionGroupId, string languageCode);

		/// <summary>
		/// Gets the application question by identifier.
		/// </summary>
		/// <param name="applicationQuestionId">The application question identifier.</param>
		/// <param name="languageCode">The language code.</param>
		/// <returns>A collection of application question</returns>
		ApplicationQuestionDto GetApplicationQuestionById(Guid applicationQuestionId, string languageCode);

		/// <summary>
		/// Gets the application question by identifier.
		/// </summary>
		/// <param name="id">The application question identifier.</param>
		/// <returns>A collection of application question</returns>
		ApplicationQuestionDto GetById(Guid id);

        /// <summary>
        /// Saves the specified application question identifier.
        /// </summary>
        /// <param name="companyId">The company identifier.</param>
        /// <param name="applicationQuestionDto">The application question dto.</param>
        /// <returns>The application question identifier</returns>
        Guid Save(Guid companyId, ApplicationQuestionDto applicationQuestionDto);

        /// <summary>
        /// Moves the specified move up.
        /// </summary>
        /// <param name="moveUp">if set to <c>true</c> [move up].</param>
        /// <param name="applicationQuestionDto">The application question dto.</param>
        /// <returns>The application question identifier</returns>
        Guid Move(bool moveUp, ApplicationQuestionDto applicationQuestionDto);

		/// <summary>
		/// Deletes the specified application question identifier.
		/// </summary>
		/// <param name="applicationQuestionId">The application question identifier.</param>
		/// <returns><c>true</c> if successfully deleted, otherwise</returns>
		bool Delete(Guid applicationQuestionId);

        /// <summary>
        /// Deletes all application questions by question group identifier.
        /// </summary>
        /// <param name="questionGroupId">The question group identifier.</param>
        /// <returns><c>true</c> if successfully deleted, otherwise</returns>
        bool DeleteAll(Guid questionGroupId);
    }
}
