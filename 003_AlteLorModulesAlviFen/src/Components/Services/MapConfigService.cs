/*
 * Keeps one configuration row per US state (plus DC) for each portal and map type, links each
 * state to an area, and counts listings for the map. Init seeds the rows, and Exist tells whether
 * a portal has any. Save links a state to an area. GetAll reads a portal's rows sorted by name,
 * and GetMapResults turns the linked ones into results with a listing count. Counting walks the
 * area tree down from the linked area to the company's top level and counts listings in the areas
 * it reaches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlteLor.Modules.AlviFen.Components.Domain;

namespace AlteLor.Modules.AlviFen.Components.Services
{
    public static class MapConfigService
    {
        /// <summary>
        /// Code and name per row, 51 rows in all: column 0 becomes MapId and column 1 becomes Name.
        /// </summary>
        private static readonly string[,] UsStates =
        {
            {"AL", "Alabama"}, {"AK", "Alaska"}, {"AZ", "Arizona"}, {"AR", "Arkansas"}, {"CA", "California"},
            {"CO", "Colorado"}, {"CT", "Connecticut"}, {"DE", "Delaware"}, {"DC", "District of Columbia"},
            {"FL", "Florida"}, {"GA", "Georgia"}, {"HI", "Hawaii"}, {"ID", "Idaho"}, {"IL", "Illinois"},
            {"IN", "Indiana"}, {"IA", "Iowa"}, {"KS", "Kansas"}, {"KY", "Kentucky"}, {"LA", "Louisiana"},
            {"ME", "Maine"}, {"MD", "Maryland"}, {"MA", "Massachusetts"}, {"MI", "Michigan"}, {"MN", "Minnesota"},
            {"MS", "Mississippi"}, {"MO", "Missouri"}, {"MT", "Montana"}, {"NE", "Nebraska"}, {"NV", "Nevada"},
            {"NH", "New Hampshire"}, {"NJ", "New Jersey"}, {"NM", "New Mexico"}, {"NY", "New York"},
            {"NC", "North Carolina"}, {"ND", "North Dakota"}, {"OH", "Ohio"}, {"OK", "Oklahoma"}, {"OR", "Oregon"},
            {"PA", "Pennsylvania"}, {"RI", "Rhode Island"}, {"SC", "South Carolina"}, {"SD", "South Dakota"},
            {"TN", "Tennessee"}, {"TX", "Texas"}, {"UT", "Utah"}, {"VT", "Vermont"}, {"VA", "Virginia"},
            {"WA", "Washington"}, {"WV", "West Virginia"}, {"WI", "Wisconsin"}, {"WY", "Wyoming"}
        };

        /// <summary>
        /// Loads every MapConfig row and filters in memory; true if any row, of any map type,
        /// belongs to the portal.
        /// </summary>
        public static bool Exist(int portalId)
        {
            return GenericService<MapConfig>.GetAll().Any(c => c.PortalId == portalId);
        }

        /// <summary>
        /// Adds one row per table entry with no check for existing rows, so each call adds another
        /// 51 rows.
        /// </summary>
        public static void Init(int portalId, int mapTypeId)
        {
            for (var i = 0; i < UsStates.GetLength(0); i++)
            {
                GenericService<MapConfig>.Create(new MapConfig { PortalId = portalId, MapTypeId = mapTypeId, MapId = UsStates[i, 0], Name = UsStates[i, 1] });
            }
        }

        public static IEnumerable<MapConfig> GetAll(int portalId, int mapTypeId)
        {
            // Filtered in memory after loading every row, then sorted by state name.
            return GenericService<MapConfig>.GetAll().Where(c => c.PortalId == portalId && c.MapTypeId == mapTypeId).OrderBy(c => c.Name);
        }

        public static List<MapResult> GetMapResults(int portalId, IEnumerable<MapConfig> configs)
        {
            // The portal's default language is used for every area and level lookup in the count.
            var languageCode = SettingService.GetDefaultLanguage(portalId);

            // States not yet linked to an area (AreaId null) are left out; each remaining one runs
            // its own full count.
            return configs.Where(c => c.AreaId.HasValue)
                .Select(c => new MapResult { AreaId = c.AreaId.Value, MapId = c.MapId, Name = c.Name, ListingCount = CountByAreaId(c.AreaId.Value, languageCode) })
                .ToList();
        }

        /// <summary>
        /// Overwrites any earlier link of that state row.
        /// </summary>
        public static void Save(Guid stateId, Guid areaId)
        {
            var config = GenericService<MapConfig>.GetById(stateId);

            config.AreaId = areaId;

            GenericService<MapConfig>.Update(config);
        }

        // Listings of the area and the areas below it, counted down to the company's top level as CyroRen counts them
        private static int CountByAreaId(Guid areaId, string languageCode)
        {
            var area = AreaService.GetArea(areaId, languageCode);
            var areaLevel = AreaLevelService.GetByAreaLevelId(area.AreaLevelId, languageCode);
            // The top level of the same company sets where the walk down stops.
            var topLevel = AreaLevelService.GetTopLevel(areaLevel.CompanyId, languageCode);

            var areaIds = new List<Guid> { areaId };
            // Each pass replaces the list with the children of every area in it, so only areas
            // exactly (top LevelId − start LevelId) levels down remain. Example: start at LevelId
            // 2 and top at 4 keeps only grandchildren; starting at the top keeps just areaId.
            for (var i = areaLevel.LevelId; i < topLevel.LevelId; i++)
            {
                areaIds = areaIds.SelectMany(id => AreaService.GetAreasByParentId(id, languageCode)).Select(c => c.AreaId).ToList();
            }

            // Loads every JobListing; listings without an AreaId never count.
            return GenericService<JobListing>.GetAll().Count(c => c.AreaId.HasValue && areaIds.Contains(c.AreaId.Value));
        }
    }
}
