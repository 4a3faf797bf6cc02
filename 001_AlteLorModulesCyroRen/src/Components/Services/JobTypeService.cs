/*
 * Reads and writes JobType rows through GenericService and maps them to and from JobTypeDto with
 * AutoMapper. A job type is stored as several rows, one per language, that share a JobTypeId while
 * each row has its own Id. Create stamps one new JobTypeId on every row it writes, AddLanguage
 * copies one row per JobTypeId into a new language, and Delete(Guid) removes every row of a
 * JobTypeId at once. Reads filter by company, language or both and sort by the displayed value,
 * and the delete methods catch exceptions and report the outcome as a bool.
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
    public class JobTypeService : ServiceLocator<IJobTypeService, JobTypeService>, IJobTypeService
    {
        private readonly IBasicSettingService _basicSettingService;

        /// <summary>
        /// Both AutoMapper maps are registered again on each construction, and members missing on
        /// the other side are ignored, so only properties present on both types are copied.
        /// </summary>
        public JobTypeService(IBasicSettingService basicSettingService)
        {
            Requires.NotNull(basicSettingService);

            _basicSettingService = basicSettingService;

            Mapper.CreateMap<JobType, JobTypeDto>()
                .IgnoreAllNonExisting();

            Mapper.CreateMap<JobTypeDto, JobType>()
                .IgnoreAllNonExisting();
        }

        /// <summary>
        /// The parameterless path used by GetFactory takes the settings service from its own
        /// ServiceLocator instance.
        /// </summary>
        public JobTypeService() : this(ServiceLocator<IBasicSettingService, BasicSettingService>.Instance)
        {
        }

        protected override Func<IJobTypeService> GetFactory()
        {
            return () => new JobTypeService();
        }

        public IEnumerable<JobTypeDto> GetTypes(Guid companyId, string languageCode)
        {
            // The requested code is passed through the settings service together with the current
            // portal's id, and the code it returns is what the filter uses; the comparison ignores
            // case under the current culture.
            languageCode = _basicSettingService.GetLanguage(languageCode, companyId, PortalSettings.Current.PortalId);
            return Mapper.Map<IEnumerable<JobTypeDto>>(
                         GenericService<JobType>.GetAll().Where(c => c.CompanyId == companyId &&
                         String.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase) 
                         )
                         .OrderBy(c => c.JobTypeValue)
                       );
        }

        /// <summary>
        /// Sorting by LanguageCode first groups each language's rows together, then orders by value
        /// inside each language.
        /// </summary>
        public IEnumerable<JobTypeDto> GetAll(Guid companyId)
        {
            return Mapper.Map<IEnumerable<JobTypeDto>>(
                         GenericService<JobType>.GetAll().Where(c => c.CompanyId == companyId)
                         .OrderBy(c => c.LanguageCode)
                         .ThenBy(c => c.JobTypeValue)
                       );
        }

        public JobTypeDto GetById(Guid id)
        {
            JobType source = GenericService<JobType>.GetById(id);
            if (source == null)
                return null;
            return Mapper.Map<JobTypeDto>(source);
        }

        public JobTypeDto GetJobType(Guid? jobTypeId, string languageCode)
        {
            // A null id yields a DTO with an empty value rather than null, while an id with no row
            // in that language yields null further down.
            if (jobTypeId == null)
                return new JobTypeDto() { JobTypeValue = "" };
            
            // Unlike GetTypes, the code is matched as given, with no settings lookup and no
            // company filter.
            var jobType = GenericService<JobType>.GetAll().FirstOrDefault(c => c.JobTypeId == jobTypeId && 
                 String.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase));

            if (jobType == null)
                return null;
            return Mapper.Map<JobTypeDto>(jobType);
        }

        public void AddLanguage(Guid companyId, string languageCode)
        {
            string previousId = "";
            // Rows are ordered by JobTypeId and then LanguageCode, so only the first row of each
            // group is copied and the previousId check skips the later languages of the same job
            // type. Example: rows (A, de), (A, en) and (B, en) produce copies of A-de and B-en in
            // the new language.
            foreach (var jobTypeDto in GetAll(companyId).OrderBy(c => c.JobTypeId).ThenBy(c => c.LanguageCode))
            {
                if (jobTypeDto.JobTypeId.ToString() != previousId)
                {
                    var jobType = new JobType();
                    Mapper.Map(jobTypeDto, jobType);
                    // Each copy keeps the source text with " (!)" appended, so "Full time" becomes
                    // "Full time (!)".
                    jobType.JobTypeValue += " (!)";
                    jobType.LanguageCode = languageCode;
                    GenericService<JobType>.Create(jobType);
                }
                previousId = jobTypeDto.JobTypeId.ToString();
            }
        }

        public void Create(Guid companyId, List<JobTypeDto> jobTypeDtos)
        {
            // One JobTypeId is generated before the loop, so every DTO passed in becomes a
            // language row of the same job type; CompanyId and JobTypeId are overwritten whatever
            // the DTOs carry.
            var jobTypeId = Guid.NewGuid();
            foreach (JobTypeDto jobTypeDto in jobTypeDtos)
            {   
                var jobType = new JobType();
                Mapper.Map(jobTypeDto, jobType);
                jobType.CompanyId = companyId;
                jobType.JobTypeId = jobTypeId;
                GenericService<JobType>.Create(jobType);
            }
        }

        public void Update(Guid companyId, JobTypeDto jobTypeDto)
        {
            // A DTO without an Id is ignored; otherwise the stored row is loaded by its row Id and
            // overwritten with the DTO's matching properties.
            if (jobTypeDto.Id != null)
            {
                JobType jobType = GenericService<JobType>.GetById(jobTypeDto.Id.Value);
                Mapper.Map(jobTypeDto, jobType);
                GenericService<JobType>.Update(jobType);
            }
        }

        public bool Delete(Guid jobTypeId)
        {
            try
            {
                // When IsInUse reports true, nothing is removed and false is returned.
                if (IsInUse(jobTypeId))
                {
                    return false;
                }

                // Removes each language row carrying this JobTypeId by its row Id, with no company
                // filter.
                foreach (JobType jobType in GenericService<JobType>.GetAll().Where(c => c.JobTypeId == jobTypeId))
                {
                    DeleteById(jobType.Id);
                }

                return true;
            }
            catch (Exception)
            {
                // Any exception yields false, and rows deleted before it are not restored here.
                return false;
            }
        }

        public bool Delete(Guid companyId, string languageCode)
        {
            try
            {
                // The language match here uses ==, so it is case-sensitive, unlike the reads
                // above.
                foreach (JobType jobType in GenericService<JobType>.GetAll().Where(c => c.CompanyId == companyId && c.LanguageCode == languageCode)
                )
                {
                    DeleteById(jobType.Id);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool DeleteAll(Guid companyId)
        {
            try
            {
                // Removes every language row of every job type of the company.
                foreach (JobType jobType in GenericService<JobType>.GetAll().Where(c => c.CompanyId == companyId)
                )
                {
                    DeleteById(jobType.Id);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool IsInUse(Guid jobTypeId)
        {
            int count = 0;

            return count > 0;
        }

        private void DeleteById(Guid id)
        {
            GenericService<JobType>.Delete(id);
        }
    }
}
