/*
 * Reads areas by id, parent or company. Each method loads every Area row through GenericService
 * and filters in memory. GetAll walks the company's levels from AreaLevelService and labels each
 * area with its level's name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using AlteLor.Modules.AlviFen.Components.Domain;

namespace AlteLor.Modules.AlviFen.Components.Services
{
    public class AreaService
    {
        #region CRUD

        public static Area GetArea(Guid areaId, string languageCode)
        {
            return GenericService<Area>.GetAll()
                .FirstOrDefault(c => c.AreaId == areaId && String.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase));
        }

        public static IEnumerable<Area> GetAreasByParentId(Guid parentId, string languageCode)
        {
            // Comparison of the language code ignores case here, unlike the exact match in GetAll.
            return GenericService<Area>.GetAll().Where(c => c.ParentId == parentId && String.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// The result is grouped by level in ascending LevelId order and sorted by name within each
        /// level, e.g. all level-1 areas A to Z, then all level-2 areas A to Z. Areas whose level
        /// is not among the company's levels are left out.
        /// </summary>
        public static List<Area> GetAll(Guid companyId, string languageCode)
        {
            var result = new List<Area>();

            var levels = AreaLevelService.GetAll(companyId, languageCode);

            foreach (var areaLevel in levels)
            {
                // The whole Area table is reloaded once per level.
                var areaByLevel = GenericService<Area>.GetAll()
                                    .Where(c => c.AreaLevelId == areaLevel.AreaLevelId && c.LanguageCode == languageCode)
                                    .OrderBy(c => c.AreaName);

                foreach (var area in areaByLevel)
                {
                    // Sets AreaLevelName on the loaded objects themselves, which is how callers
                    // get the level label.
                    area.AreaLevelName = areaLevel.AreaLevelName;

                    result.Add(area);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns only the first matching child, with no ordering applied, or null if there is
        /// none.
        /// </summary>
        public static Area GetAreaByParentId(Guid parentId, string languageCode)
        {
            return GenericService<Area>.GetAll()
                .FirstOrDefault(c => c.ParentId == parentId && String.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase));
        }
        #endregion
    }
}
