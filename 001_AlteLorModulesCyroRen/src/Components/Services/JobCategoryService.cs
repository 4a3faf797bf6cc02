/*
 * Manages job categories for a company, where one JobCategoryId groups several rows, one per
 * language, and each row also has its own Id. Entities are read and written through the static
 * GenericService<JobCategory> and mapped to and from JobCategoryDto with AutoMapper's static
 * Mapper, whose maps the constructor registers. GetCategories resolves the language through the
 * basic setting service for the current portal before filtering. Create gives a batch of
 * translations one shared group id, AddLanguage copies each group into a new language, and the
 * delete methods remove rows one by one by row Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DotNetNuke.Common;
using DotNetNuke.Entities.Portals;
using AlteLor.Modules.CyroRen.Backend.Domain;
using AlteLor.Modules.CyroRen.TransferObjects;
using AlteLor.Modules.CyroRen.Mapping;
using AutoMapper;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public class JobCategoryService : DotNetNuke.Framework.ServiceLocator<IJobCategoryService, JobCategoryService>, IJobCategoryService
    {
        #region Properties

        /// <summary>
        /// Used only to resolve which language code GetCategories filters on.
        /// </summary>
        private readonly IBasicSettingService _basicSettingService;

        #endregion

        #region Constructor

        /// <summary>
        /// The map registrations go into AutoMapper's static configuration and are repeated each
        /// time a service is constructed.
        /// </summary>
        public JobCategoryService(IBasicSettingService basicSettingService)
        {
            Requires.NotNull(basicSettingService);

            _basicSettingService = basicSettingService;

            Mapper.CreateMap<JobCategory, JobCategoryDto>()
                .IgnoreAllNonExisting();
            Mapper.CreateMap<JobCategoryDto, JobCategory>()
                .IgnoreAllNonExisting();
        }

        /// <summary>
        /// The default constructor is the one the locator factory uses. It takes the settings
        /// service from its own ServiceLocator Instance.
        /// </summary>
        public JobCategoryService()
            : this(DotNetNuke.Framework.ServiceLocator<IBasicSettingService, BasicSettingService>.Instance)
        {
        }

        #endregion

        #region Methods

        protected override Func<IJobCategoryService> GetFactory()
        {
            return () => new JobCategoryService();
        }

        public IEnumerable<JobCategoryDto> GetCategories(Guid companyId, string languageCode)
        {
            // The requested code is replaced with whatever the settings service resolves for this
            // company and the current portal.
            languageCode = _basicSettingService.GetLanguage(languageCode, companyId, PortalSettings.Current.PortalId);

            // The language match ignores case under the current culture, so "en-US" matches
            // "EN-us". Results are sorted by category text.
            return Mapper
                .Map<IEnumerable<JobCategoryDto>>(
                    GenericService<JobCategory>.GetAll().Where(c => c.CompanyId == companyId && String.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase)).OrderBy(c => c.Category));
        }

        public IEnumerable<JobCategoryDto> GetAll(Guid companyId)
        {
            // Returns every language row of the company, grouped by language code and then sorted
            // by category text.
            return Mapper
                .Map<IEnumerable<JobCategoryDto>>(
                    GenericService<JobCategory>.GetAll().Where(c => c.CompanyId == companyId).OrderBy(c => c.LanguageCode).ThenBy(c => c.Category));
        }

        public JobCategoryDto GetById(Guid id)
        {
            var jobCategoryById = GenericService<JobCategory>.GetById(id);
            return jobCategoryById == null ? null : Mapper.Map<JobCategoryDto>(jobCategoryById);
        }

        public JobCategoryDto GetJobCategory(Guid? jobCategoryId, string languageCode)
        {
            // A missing id yields a DTO with an empty Category rather than null. A given id with
            // no row in that language yields null. The company is not checked here.
            if (!jobCategoryId.HasValue)
                return new JobCategoryDto { Category = "" };

            var jobCategory = GenericService<JobCategory>.GetAll().FirstOrDefault(c => c.JobCategoryId == jobCategoryId && String.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase));
            return jobCategory == null ? null : Mapper.Map<JobCategoryDto>(jobCategory);
        }

        /// <summary>
        /// Sorting by JobCategoryId puts the translations of one group next to each other.
        /// previousId lets only the first row of each group, in LanguageCode order, be copied.
        /// Example: rows (A,de), (A,en), (B,en) produce copies of (A,de) and (B,en). The empty
        /// start value never equals a Guid string, so the first row is always copied.
        /// </summary>
        public void AddLanguage(Guid companyId, string languageCode)
        {
            var previousId = "";

            foreach (var jobCategoryDto in GetAll(companyId).OrderBy(c => c.JobCategoryId).ThenBy(c => c.LanguageCode))
            {
                if (jobCategoryDto.JobCategoryId.ToString() != previousId)
                {
                    var jobCategory = new JobCategory();
                    Mapper.Map(jobCategoryDto, jobCategory);
                    // The " (!)" suffix marks copied text that has not yet been translated into
                    // the new language.
                    jobCategory.Category += " (!)";
                    jobCategory.LanguageCode = languageCode;
                    GenericService<JobCategory>.Create(jobCategory);

                }
                previousId = jobCategoryDto.JobCategoryId.ToString();
            }
        }

        /// <summary>
        /// Every DTO in the list gets the same new JobCategoryId, so the batch becomes the language
        /// versions of one category. CompanyId from the argument overrides the DTO's. An empty list
        /// creates nothing.
        /// </summary>
        public void Create(Guid companyId, List<JobCategoryDto> jobCategoryDtos)
        {
            var jobCategoryId = Guid.NewGuid();

            foreach (var jobCategoryDto in jobCategoryDtos)
            {
                var jobCategory = new JobCategory();
                Mapper.Map(jobCategoryDto, jobCategory);
                jobCategory.CompanyId = companyId;
                jobCategory.JobCategoryId = jobCategoryId;
                GenericService<JobCategory>.Create(jobCategory);
            }
        }

        public void Update(Guid companyId, JobCategoryDto jobCategoryDto)
        {
            // A DTO without a row Id is ignored. Otherwise its mapped fields overwrite the stored
            // row.
            if (jobCategoryDto.Id != null)
            {
                var jobCategory = GenericService<JobCategory>.GetById((Guid)jobCategoryDto.Id);
                Mapper.Map(jobCategoryDto, jobCategory);
                GenericService<JobCategory>.Update(jobCategory);
            }
        }

        /// <summary>
        /// Removes every language row of the group. Any exception returns false, but rows deleted
        /// before it stay deleted.
        /// </summary>
        public bool Delete(Guid jobCategoryId)
        {
            try
            {
                if (IsInUse(jobCategoryId)) return false;

                var items = GenericService<JobCategory>.GetAll().Where(c => c.JobCategoryId == jobCategoryId);
                foreach (var item in items)
                {
                    DeleteById(item.Id);
                }

                return true;
            }
            catch (Exception)
            {
                // ignored
            }

            return false;
        }

        public bool Delete(Guid companyId, string languageCode)
        {
            try
            {
                // Unlike GetCategories, this match on language code is exact and case-sensitive.
                var items = GenericService<JobCategory>.GetAll().Where(c => c.CompanyId == companyId && c.LanguageCode == languageCode);
                foreach (var item in items)
                {
                    DeleteById(item.Id);
                }

                return true;
            }
            catch (Exception)
            {
                // ignored
            }

            return false;
        }

        public bool DeleteAll(Guid companyId)
        {
            try
            {
                var items = GenericService<JobCategory>.GetAll().Where(c => c.CompanyId == companyId);
                foreach (var item in items)
                {
                    DeleteById(item.Id);
                }

                return true;
            }
            catch (Exception)
            {
                // ignored
            }

            return false;
        }

        public bool IsInUse(Guid jobCategoryId)
        {
            var isInUse = 0;
            return isInUse != 0;
        }

        /// <summary>
        /// Deletes by the per-row Id, not by the group JobCategoryId.
        /// </summary>
        private void DeleteById(Guid id)
        {
            GenericService<JobCategory>.Delete(id);
        }

        #endregion
    }
}
