/*
 * Manages area levels: each level is stored as one row per language, and all rows of the same
 * level share an AreaLevelId, while Id identifies a single row. Rows are read and written through
 * GenericService<AreaLevel> and converted to and from AreaLevelDto by AutoMapper maps that the
 * constructor registers. Adding a language or deleting levels also calls IAreaService, so the
 * areas under a level follow the same language and deletion changes. Level order comes from
 * LevelId, which the lookups use to pick the top level and to sort lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using DotNetNuke.Common;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Framework;
using AlteLor.Modules.CyroRen.Mapping;
using AlteLor.Modules.CyroRen.Backend.Domain;
using AlteLor.Modules.CyroRen.TransferObjects;
using AlteLor.Modules.CyroRen.Components.Services;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public class AreaLevelService : ServiceLocator<IAreaLevelService, AreaLevelService>, IAreaLevelService
    {
        private readonly IAreaService _areaService;
        private readonly IBasicSettingService _basicSettingService;

        public AreaLevelService(IAreaService areaService, IBasicSettingService basicSettingService)
        {
            Requires.NotNull(areaService);
            Requires.NotNull(basicSettingService);

            this._areaService = areaService;
            this._basicSettingService = basicSettingService;

            // Every Mapper.Map call in this class relies on these two maps, so they are registered
            // on each construction, before any method runs.
            Mapper.CreateMap<AreaLevel, AreaLevelDto>().IgnoreAllNonExisting();
            Mapper.CreateMap<AreaLevelDto, AreaLevel>().IgnoreAllNonExisting();
        }

        /// <summary>
        /// Takes both dependencies from their service locators; GetFactory uses this constructor to
        /// build the instance.
        /// </summary>
        public AreaLevelService()
            : this(ServiceLocator<IAreaService, AreaService>.Instance,
                ServiceLocator<IBasicSettingService, BasicSettingService>.Instance)
        {
        }

        protected override Func<IAreaLevelService> GetFactory()
        {
            return () => new AreaLevelService();
        }

        public AreaLevelDto GetTopLevel(Guid companyId, string languageCode)
        {
            // Sorting by LevelId descending before filtering makes the first match the highest
            // level, so levels 1, 2 and 3 in the matching language return level 3; the language
            // match ignores case under the current culture.
            var model = GenericService<AreaLevel>.GetAll()
                .OrderByDescending(c => c.LevelId)
                .FirstOrDefault(c => c.CompanyId == companyId && String.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase));

            if (model == null) return null;
            return Mapper.Map<AreaLevelDto>(model);
        }

        public AreaLevelDto GetByAreaLevelId(Guid areaLevelId, string languageCode)
        {
            // Several rows share an AreaLevelId, so the language code is what selects one of them;
            // null is returned when that level has no row in this language.
            var model = GenericService<AreaLevel>.GetAll().FirstOrDefault(c => c.AreaLevelId == areaLevelId && String.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase));

            if (model == null) return null;
            return Mapper.Map<AreaLevelDto>(model);
        }

        public IEnumerable<AreaLevelDto> GetAreaLevels(Guid companyId, string languageCode)
        {
            // The requested code is first passed through the basic settings together with the
            // current portal id, so this method needs a current PortalSettings and may query a
            // different language than the one passed in.
            languageCode = _basicSettingService.GetLanguage(languageCode, companyId, PortalSettings.Current.PortalId);
            var data = GenericService<AreaLevel>.GetAll().Where(c => c.CompanyId == companyId && String.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase)).OrderBy(c => c.LevelId);
            return Mapper.Map<IEnumerable<AreaLevelDto>>(data);
        }

        public IEnumerable<AreaLevelDto> GetAll(Guid companyId)
        {
            // Returns every language row of the company, grouped by level and then by language
            // code.
            var data = GenericService<AreaLevel>.GetAll().Where(c => c.CompanyId == companyId).OrderBy(c => c.LevelId).ThenBy(c => c.LanguageCode);
            return Mapper.Map<IEnumerable<AreaLevelDto>>(data);
        }

        public AreaLevelDto GetById(Guid id)
        {
            // Looks up by the row Id, not by the shared AreaLevelId.
            var result = GenericService<AreaLevel>.GetById(id);
            return result == null ? null : Mapper.Map<AreaLevelDto>(result);
        }

        public void AddLanguage(Guid companyId, string languageCode)
        {
            // Sorting by AreaLevelId puts the rows of one level next to each other, so comparing
            // with the previous id copies each level once: a level with "de" and "en" rows yields
            // one new row, copied from "de", the first by code.
            var prevId = "";

            foreach (var areaLevelDto in GetAll(companyId).OrderBy(c => c.AreaLevelId).ThenBy(c => c.LanguageCode))
            {
                // only create it once for each level
                if (areaLevelDto.AreaLevelId.ToString() != prevId)
                {
                    var addLanguageInfo = new AreaLevel();
                    Mapper.Map(areaLevelDto, addLanguageInfo);
                    // The copied name keeps the source language's text, marked with " (!)".
                    addLanguageInfo.AreaLevelName += " (!)";
                    addLanguageInfo.LanguageCode = languageCode;
                    GenericService<AreaLevel>.Create(addLanguageInfo);


                    // Runs once per level, after its copy, so the level's areas also get the new
                    // language.
                    _areaService.AddLanguage(areaLevelDto.AreaLevelId, languageCode);
                }
                prevId = areaLevelDto.AreaLevelId.ToString();
            }
        }

        public void Create(Guid companyId, List<AreaLevelDto> areaLevelDtos)
        {
            // One AreaLevelId is shared by every DTO in the list, so the list is taken as the
            // language versions of a single new level.
            var areaLevelId = Guid.NewGuid();

            foreach (var areaLevelDto in areaLevelDtos)
            {
                var info = new AreaLevel();
                Mapper.Map(areaLevelDto, info);
                info.CompanyId = companyId;
                info.AreaLevelId = areaLevelId;
                GenericService<AreaLevel>.Create(info);
            }
        }

        public void Update(Guid companyId, AreaLevelDto areaLevelDto)
        {
            // A DTO without Id changes nothing and reports nothing.
            if (areaLevelDto.Id != null)
            {
                var data = GenericService<AreaLevel>.GetById((Guid)areaLevelDto.Id);
                Mapper.Map(areaLevelDto, data);
                GenericService<AreaLevel>.Update(data);
            }
        }

        /// <summary>
        /// Delete all levels that match up with the area level id
        /// </summary>
        /// <param name="areaLevelId"></param>
        /// <returns></returns>
        public bool Delete(Guid areaLevelId)
        {
            try
            {
                // Areas are deleted for the whole level on each matching row, so with three
                // language rows this runs three times; any exception returns false, and rows
                // deleted before it stay deleted.
                foreach (var areaLevel in GenericService<AreaLevel>.GetAll().Where(c => c.AreaLevelId == areaLevelId))
                {
                    _areaService.DeleteAll(areaLevelId);
                    DeleteById(areaLevel.Id);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Delete all levels that match up with the company and the language
        /// </summary>
        /// <param name="companyId"></param>
        /// <param name="languageCode"></param>
        /// <returns></returns>
        public bool Delete(Guid companyId, string languageCode)
        {
            try
            {
                // The language match here is exact and case-sensitive, unlike the lookups above,
                // so "EN" does not remove rows stored as "en".
                foreach (var areaLevel in GenericService<AreaLevel>.GetAll().Where(c => c.CompanyId == companyId && c.LanguageCode == languageCode))
                {
                    _areaService.Delete(areaLevel.AreaLevelId, languageCode);
                    DeleteById(areaLevel.Id);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Delete all levels that match up with the company
        /// </summary>
        /// <param name="companyId"></param>
        /// <returns></returns>
        public bool DeleteAll(Guid companyId)
        {
            try
            {
                // Removes every language row of every level of the company, each row's areas
                // first, then the row itself.
                foreach (var areaLevel in GenericService<AreaLevel>.GetAll().Where(c => c.CompanyId == companyId))
                {
                    _areaService.DeleteAll(areaLevel.AreaLevelId);
                    DeleteById(areaLevel.Id);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Deletes one row by its Id; callers pass each row's own Id, not the shared AreaLevelId.
        /// </summary>
        private void DeleteById(Guid id)
        {
            GenericService<AreaLevel>.Delete(id);
        }
    }
}
