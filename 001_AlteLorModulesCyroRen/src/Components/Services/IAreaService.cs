namespace AlteLor.Modules.CyroRen.Components.Services
{
    using System;
    using System.Collections.Generic;

    using AlteLor.Modules.CyroRen.TransferObjects;

	/// <summary>
	/// Methods and properties of area service.
	/// </summary>
	public interface IAreaService
    {
        /// <summary>
        /// Gets the areas by area level identifier.
        /// </summary>
        /// <param name="companyId">The company identifier.</param>
        /// <param name="areaLevelId">The area level identifier.</param>
        /// <param name="languageCode">The language code.</param>
        /// <returns>A collection of area</returns>
        IEnumerable<AreaDto> GetAreasByAreaLevelId(Guid companyId, Guid areaLevelId, string languageCode);

		/// <summary>
		/// Gets the areas.
		/// </summary>
		/// <param name="companyId">The company identifier.</param>
		/// <param name="languageCode">The language code.</param>
		/// <returns>A collection of area</returns>
		IEnumerable<AreaDto> GetAreas(Guid companyId, string languageCode);

		/// <summary>
		/// Gets the areas.
		/// </summary>
		/// <param name="companyId">The company identifier.</param>
		/// <param name="languageCode">The language code.</param>
		/// <param name="levelId">The level identifier.</param>
		/// <returns>
		/// A collection of area
		/// </returns>
		IEnumerable<AreaDto> GetAreas(Guid companyId, string languageCode, int levelId);

		/// <summary>
		/// Gets all areas.
		/// </summary>
		/// <param name="areaLevelId">The area level identifier.</param>
		/// <returns>A collection of area</returns>
		IEnumerable<AreaDto> GetAll(Guid areaLevelId);

		/// <summary>
		/// Gets all areas.
		/// </summary>
		/// <param name="parentId">The parent identifier.</param>
		/// <param name="languageCode">The language code.</param>
		/// <returns>A collection of area</returns>
		IEnumerable<AreaDto> GetAll(Guid parentId, string languageCode);

		/// <summary>
		/// Gets the area.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <returns>A collection of area</returns>
		AreaDto GetById(Guid id);

        /// <summary>
        /// Gets the area.
        /// </summary>
        /// <param name="areaId">The area identifier.</param>
        /// <param name="languageCode">The language code.</param>
        /// <returns>A collection of area</returns>
        AreaDto GetArea(Guid? areaId, string languageCode);

		/// <summary>
		/// Creates default area levels.
		/// </summary>
		/// <param name="areaLevelId">The area identifier.</param>
		/// <param name="languageCode">The language code.</param>
		void AddLanguage(Guid areaLevelId, string languageCode);

        /// <summary>
        /// Creates areas.
        /// </summary>
        /// <param name="areaLevelId">The area level identifier.</param>
        /// <param name="areaDtos">The area dto.</param>
        void Create(Guid areaLevelId, List<AreaDto> areaDtos);

		/// <summary>
		/// Updates the specified company identifier.
		/// </summary>
		/// <param name="areaLevelId">The area level identifier.</param>
		/// <param name="areaDto">The area dto.</param>
		void Update(Guid areaLevelId, AreaDto areaDto);

		/// <summary>
		/// Deletes the specified area identifier.
		/// </summary>
		/// <param name="areaId">The area identifier.</param>
		/// <returns><c>true</c> if successfully deleted, otherwise</returns>
		bool Delete(Guid areaId);

		/// <summary>
		/// Deletes the specified area level identifier.
		/// </summary>
		/// <param name="areaLevelId">The area level identifier.</param>
		/// <param name="languageCode">The language code.</param>
		/// <returns><c>true</c> if successfully deleted, otherwise</returns>
		bool Delete(Guid areaLevelId, string languageCode);

		/// <summary>
		/// Deletes all areas by area identifier.
		/// </summary>
		/// <param name="areaLevelId">The area level identifier.</param>
		/// <returns><c>true</c> if successfully deleted, otherwise</returns>
		bool DeleteAll(Guid areaLevelId);
    }
}
