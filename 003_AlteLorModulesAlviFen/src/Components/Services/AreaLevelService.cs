/*
 * Reads area levels for a company and language. Every query loads all AreaLevel rows through
 * GenericService and then filters them in memory, so each call reads the whole table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlteLor.Modules.AlviFen.Components.Domain;

namespace AlteLor.Modules.AlviFen.Components.Services
{
    public class AreaLevelService
    {
        #region CRUD

        public static IEnumerable<AreaLevel> GetAll(Guid companyId, string languageCode)
        {
            // The language code must match exactly, case included, while the two lookups below
            // ignore case; results come in ascending LevelId order.
            return GenericService<AreaLevel>.GetAll().Where(c => c.CompanyId == companyId && c.LanguageCode == languageCode).OrderBy(c => c.LevelId);
        }

        #endregion

        #region Helper Methods

        public static AreaLevel GetTopLevel(Guid companyId, string languageCode)
        {
            // Sorting descending before taking the first match returns the level with the highest
            // LevelId, or null when the company has no level in that language.
            var list = GenericService<AreaLevel>.GetAll().OrderByDescending(c => c.LevelId);

            return list.Where(c => c.CompanyId == companyId && String.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
        }

        /// <summary>
        /// Returns null when no row has both this id and this language.
        /// </summary>
        public static AreaLevel GetByAreaLevelId(Guid areaLevelId, string languageCode)
        {
            return GenericService<AreaLevel>.GetAll()
                            .FirstOrDefault(c => c.AreaLevelId == areaLevelId && String.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase));
        }

        #endregion
    }
}
