namespace AlteLor.Modules.CyroRen.Components.Services
{
    using System;
    using System.Collections.Generic;

    using AlteLor.Modules.CyroRen.TransferObjects;

	/// <summary>
	/// Methods and properties of area level service.
	/// </summary>
	public interface IAreaLevelService
    {
        /// <summary>
        /// Gets the top level.
        /// </summary>
        /// <param name="companyId">The company identifier.</param>
        /// <param name="languageCode">The language code.</param>
        /// <returns>A collection of area level</returns>
        AreaLevelDto GetTopLevel(Guid companyId, string languageCode);

        /// <summary>
        /// Gets the by area level identifier.
        /// </summary>
        /// <param name="areaLevelId">The area level identifier.</param>
        /// <param name="languageCode">The language code.</param>
        /// <returns>A collection of area level</returns>
        AreaLevelDto GetByAreaLevelId(Guid areaLevelId, string languageCode);

		/// <summary>
		/// Gets all area levels.
		/// </summary>
		/// <param name="companyId">The company identifier.</param>
		/// <param name="languageCode">The language code.</param>
		/// <returns>A collection of area level</returns>
		IEnumerable<AreaLevelDto> GetAreaLevels(Guid companyId, string languageCode);

		/// <summary>
		/// Gets all area levels.
		/// </summary>
		/// <param name="companyId">The company identifier.</param>
		/// <returns>A collection of area level</returns>
		IEnumerable<AreaLevelDto> GetAll(Guid companyId);

		/// <summary>
		/// Gets the area level.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <returns>A collection of area level</returns>
		AreaLevelDto GetById(Guid id);

		/// <summary>
		/// Creates default area levels.
		/// </summary>
		/// <param name="companyId">The company identifier.</param>
		/// <param name="languageCode">The language code.</param>
		void AddLanguage(Guid companyId, string languageCode);

		/// <summary>
		/// Creates area levels.
		/// </summary>
		/// <param name="companyId">The company identifier.</param>
		/// <param name="areaLevelDtos">The area level dto.</param>
		void Create(Guid companyId, List<AreaLevelDto> areaLevelDtos);

		/// <summary>
		/// Updates the specified company identifier.
		/// </summary>
		/// <param name="companyId">The company identifier.</param>
		/// <param name="areaLevelDto">The area level dto.</param>
		void Update(Guid companyId, AreaLevelDto areaLevelDto);

		/// <summary>
		/// Deletes the area level.
		/// </summary>
		/// <param name="areaLevelId">The area level identifier.</param>
		/// <returns><c>true</c> if successfully deleted, otherwise</returns>
		bool Delete(Guid areaLevelId);

		/// <summary>
		/// Deletes the specified company identifier.
		/// </summary>
		/// <param name="companyId">The company identifier.</param>
		/// <param name="languageCode">The language code.</param>
		/// <returns><c>true</c> if successfully deleted, otherwise</returns>
		bool Delete(Guid companyId, string languageCode);

		/// <summary>
		/// Deletes all areas levels.
		/// </summary>
		/// <param name="companyId">The company identifier.</param>
		/// <returns><c>true</c> if successfully deleted, otherwise</returns>
		bool DeleteAll(Guid companyId);
    }
}
