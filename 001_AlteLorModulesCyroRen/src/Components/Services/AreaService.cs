/*
 * Reads, creates, copies and deletes per-language area rows that form a tree. Each row has its own
 * Id, the translations of one area share an AreaId, and ParentId holds the AreaId of the parent
 * area. The deletes walk that tree one generation at a time through GetChildList, then remove
 * every row they collected by its Id. Lookups that take a company first resolve the language
 * through the basic setting service for the current portal. The constructor registers the
 * AutoMapper maps, and the Area-to-AreaDto map calls GetArea to fill in each parent's name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using DotNetNuke.Common;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Framework;
using AlteLor.Modules.CyroRen.Backend.Domain;
using AlteLor.Modules.CyroRen.Mapping;
using AlteLor.Modules.CyroRen.TransferObjects;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public class AreaService : ServiceLocator<IAreaService, AreaService>, IAreaService
    {
        /// <summary>
        /// Resolves requested and default languages for the current portal.
        /// </summary>
        private readonly IBasicSettingService _basicSettingService;

        public AreaService(IBasicSettingService basicSettingService)
        {
            Requires.NotNull(basicSettingService);
            _basicSettingService = basicSettingService;

            // The maps live on the static Mapper, so they are registered again each time an
            // instance is built. ParentName costs one more GetArea scan per mapped row, and a root
            // area with no ParentId gets an empty name.
            Mapper.CreateMap<Area, AreaDto>()
                .ForMember(dest => dest.ParentName, opt => opt.MapFrom(src =>GetArea(src.ParentId, src.LanguageCode).AreaName))
                .IgnoreAllNonExisting();

            Mapper.CreateMap<AreaDto, Area>()
                .IgnoreAllNonExisting();
        }

        /// <summary>
        /// GetFactory uses this constructor, which takes the basic setting service from its own
        /// ServiceLocator instance.
        /// </summary>
        public AreaService() : this(ServiceLocator<IBasicSettingService, BasicSettingService>.Instance)
        {
        }

        protected override Func<IAreaService> GetFactory()
        {
            return () => new AreaService();
        }

        /// <summary>
        /// Returns rows in every language for the level, ordered by language code and then by name.
        /// </summary>
        public IEnumerable<AreaDto> GetAll(Guid areaLevelId)
        {
            return Mapper.Map<IEnumerable<AreaDto>>(GenericService<Area>.GetAll()
                .Where(c => c.AreaLevelId == areaLevelId)
                .OrderBy(c => c.LanguageCode)
                .ThenBy(c => c.AreaName));
        }

        public IEnumerable<AreaDto> GetAll(Guid parentId, string languageCode)
        {
            // The language match ignores case under the current culture, and the result is not
            // ordered.
            return Mapper.Map<IEnumerable<AreaDto>>(GenericService<Area>.GetAll().Where(c => c.ParentId == parentId &&
                           string.Equals(c.LanguageCode, languageCode,
                               StringComparison.CurrentCultureIgnoreCase)));
        }

        public IEnumerable<AreaDto> GetAreasByAreaLevelId(Guid companyId, Guid areaLevelId, string languageCode)
        {
            // The caller's code is replaced by whatever GetLanguage resolves for this company and
            // portal, so that resolved code is the one used to filter.
            languageCode = _basicSettingService.GetLanguage(languageCode, companyId, PortalSettings.Current.PortalId);
            return Mapper.Map<IEnumerable<AreaDto>>(GenericService<Area>.GetAll()
                .Where(c => c.AreaLevelId == areaLevelId && string.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase))
                .OrderBy(c => c.AreaName));

        }

        public IEnumerable<AreaDto> GetAreas(Guid companyId, string languageCode)
        {
            languageCode = _basicSettingService.GetLanguage(languageCode, companyId, PortalSettings.Current.PortalId);

            // Takes the level with the highest LevelId for the company and language. The language
            // compare here is exact, while the area filter below ignores case.
            var areaLevel = GenericService<AreaLevel>.GetAll().OrderByDescending(c => c.LevelId).FirstOrDefault(c =>
                        c.CompanyId == companyId &&c.LanguageCode ==languageCode);

            if (areaLevel != null)
            {
               return Mapper.Map<IEnumerable<AreaDto>>(GenericService<Area>.GetAll()
                    .Where(c => c.AreaLevelId == areaLevel.AreaLevelId && string.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase))
                    .OrderBy(c => c.AreaName));
            }

            // Returns null, not an empty sequence, when the company has no level in that language.
            return null;

        }


        public IEnumerable<AreaDto> GetAreas(Guid companyId, string languageCode, int levelId)
        {
            languageCode = _basicSettingService.GetLanguage(languageCode, companyId, PortalSettings.Current.PortalId);

            // Same as the overload above, but only a level whose LevelId equals levelId can match.
            var areaLevel = GenericService<AreaLevel>.GetAll().OrderByDescending(c => c.LevelId).FirstOrDefault(c =>
                        c.CompanyId == companyId && c.LanguageCode == languageCode&& c.LevelId== levelId);

            if (areaLevel != null)
            {
                return Mapper.Map<IEnumerable<AreaDto>>(GenericService<Area>.GetAll()
                     .Where(c => c.AreaLevelId == areaLevel.AreaLevelId && string.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase))
                     .OrderBy(c => c.AreaName));
            }

            return null;

        }


        public AreaDto GetById(Guid id)
        {
            var entity = GenericService<Area>.GetById(id);
            // Looks up a single row by its Id, not by its AreaId.
            return entity == null ? null : Mapper.Map<AreaDto>(entity);
        }

        public AreaDto GetArea(Guid? areaId, string languageCode)
        {
            // A missing id gives a placeholder with an empty name instead of null, and the
            // ParentName mapping depends on this for root areas.
            if (!areaId.HasValue) return new AreaDto { AreaName = "" };
            if (string.IsNullOrEmpty(languageCode))
            {
                // An empty language falls back to the portal's default language.
                languageCode = _basicSettingService.GetDefaultLanguage(PortalSettings.Current.PortalId);
            }

            var item = GenericService<Area>.GetAll()
                .FirstOrDefault(c => c.AreaId == areaId && string.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase));

            // Returns null when the area has no row in that language.
            return item == null ? null : Mapper.Map<AreaDto>(item);
        }

        public void AddLanguage(Guid areaLevelId, string languageCode)
        {
            string previousAreaId = "";
            // Sorting by AreaId and then by language groups the translations of each area, and the
            // previousAreaId check copies only the first row of each group. For example, (A,de),
            // (A,en), (B,en) creates one new A copied from de and one new B copied from en.
            foreach (var entity in GetAll(areaLevelId).OrderBy(c => c.AreaId).ThenBy(c => c.LanguageCode))
            {
                if (entity.AreaId.ToString() != previousAreaId)
                {
                    var area = new Area();
                    Mapper.Map<AreaDto, Area>(entity, area);
                    // The appended marker flags the copied name as still untranslated.
                    area.AreaName += " (!)";
                    area.LanguageCode = languageCode;
                    GenericService<Area>.Create(area);
                }
                previousAreaId = entity.AreaId.ToString();
            }
        }

        public void Create(Guid areaLevelId, List<AreaDto> areaDtos)
        {
            // One AreaId is shared by the whole batch, so the DTOs become translations of a single
            // area. A DTO that already carries an AreaId keeps it.
            var areaId = Guid.NewGuid();
            foreach (var areaDto in areaDtos)
            {
                var area = new Area();
                Mapper.Map<AreaDto, Area>(areaDto, area);
                // The level always comes from the argument, whatever the DTO holds.
                area.AreaLevelId = areaLevelId;
                if (area.AreaId == Guid.Empty)
                {
                    area.AreaId = areaId;
                }
                GenericService<Area>.Create(area);
            }
        }

        public void Update(Guid areaLevelId, AreaDto areaDto)
        {
            // Nothing happens without an Id. Otherwise the loaded entity's mapped fields are
            // overwritten with the DTO's values.
            if (areaDto.Id.HasValue)
            {
                var entity = GenericService<Area>.GetById(areaDto.Id.Value);
                Mapper.Map(areaDto, entity);
                GenericService<Area>.Update(entity);
            }
        }

        public bool Delete(Guid areaId)
        {
            try
            {
                // Count starts at 1 so the loop runs at least once. Each pass stores the current
                // generation and then fetches its children, stopping once an empty generation has
                // been counted. For example, root A with children B and C, where B has child D,
                // gives passes [A], [B,C], [D], [], so A, B, C, D are deleted in that order.
                var count = 1;

                var list = new List<Area>();
                // Matches every language row that shares the AreaId.
                var areaList = GenericService<Area>.GetAll().Where(c =>c.AreaId == areaId).ToList();
                while (count > 0)
                {
                     count = areaList.Count();
                     list.AddRange(areaList);
                     // The child lookup ignores language, so descendants in all languages are
                     // removed.
                     areaList = GetChildList(areaList);
                }

                foreach (var area in list)
                {
                    DeleteArea(area.Id);
                }
               return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool Delete(Guid areaLevelId, string languageCode)
        {
            try
            {
                var count = 1;

                var list = new List<Area>();
                // This language compare is exact and case-sensitive.
                var areaList = GenericService<Area>.GetAll().Where(c => c.AreaLevelId == areaLevelId && c.LanguageCode == languageCode).ToList();
                while (count > 0)
                {
                    count = areaList.Count();
                    list.AddRange(areaList);
                    // Children are limited to the same language, so other translations of the tree
                    // remain.
                    areaList = GetChildList(areaList, languageCode);
                }
                foreach (var area in list)
                {
                    DeleteArea(area.Id);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool DeleteAll(Guid areaLevelId)
        {
            try
            {
                var count = 1;

                var list = new List<Area>();
                // Starts from every language row of the level, so the whole level and all its
                // descendants go.
                var areaList = GenericService<Area>.GetAll().Where(c => c.AreaLevelId == areaLevelId).ToList();
                while (count > 0)
                {
                    count = areaList.Count();
                    list.AddRange(areaList);
                    areaList = GetChildList(areaList);
                }

                foreach (var area in list)
                {
                    DeleteArea(area.Id);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Runs the same generation walk, starting from the single row with this Id.
        /// </summary>
        private void DeleteById(Guid id)
        {
            var count = 1;

            var list = new List<Area>();
            var areaList = new List<Area> {GenericService<Area>.GetById(id)};
            while (count > 0)
            {
                count = areaList.Count();
                list.AddRange(areaList);
                areaList = GetChildList(areaList);
            }
            foreach (var area in list)
            {
                DeleteArea(area.Id);
            }
        }


        /// <summary>
        /// Removes only the one row with this Id, not its descendants.
        /// </summary>
        public void DeleteArea(Guid areaId)
        {
            GenericService<Area>.Delete(areaId);
        }

        /// <summary>
        /// Each parent triggers a full GetAll scan. Translations of a parent share its AreaId and
        /// so return the same children, and the Id check keeps each child only once within this
        /// generation.
        /// </summary>
        private List<Area> GetChildList(List<Area> parentList)
        {
            var areaList = new List<Area>();

            foreach (var parent in parentList)
            {
                foreach (var area in GenericService<Area>.GetAll().Where(c => c.ParentId == parent.AreaId))
                {
                    if (!areaList.Any(c => c.Id == area.Id))
                    {
                        areaList.Add(area);
                    }
                }
            }
            return areaList;
        }

        /// <summary>
        /// Works like the other overload but keeps only children in the given language, compared
        /// exactly.
        /// </summary>
        private List<Area> GetChildList(List<Area> parentList, string languageCode)
        {
            var areaList = new List<Area>();

            foreach (var parent in parentList)
            {
                foreach (var area in GenericService<Area>.GetAll().Where(c => c.ParentId == parent.AreaId && c.LanguageCode == languageCode))
                {
                    if (!areaList.Any(c => c.Id == area.Id))
                    {
                        areaList.Add(area);
                    }
                }
            }
            return areaList;
        }

    }
}
