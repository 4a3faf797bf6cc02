/*
 * Manages company records and the data that belongs to them. It lists, reads and saves companies
 * through the generic data service, converting between the Company entity and CompanyDto with
 * AutoMapper. It deletes a company together with its dependent data by calling the injected
 * per-area services in a fixed order. The parameterless constructor pulls every dependency from
 * its own service locator instance, and GetFactory uses that constructor, so the locator's
 * Instance is built that way. The mappings are registered in the constructor, so they exist before
 * any method on an instance can call Map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using DotNetNuke.Common;
using DotNetNuke.Framework;
using AlteLor.Modules.CyroRen.Backend.Domain;
using AlteLor.Modules.CyroRen.Mapping;
using AlteLor.Modules.CyroRen.TransferObjects;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public class CompanyService : ServiceLocator<ICompanyService, CompanyService>, ICompanyService
    {
        #region Contructors

        /// <summary>
        /// Each dependency is checked with Requires.NotNull before it is stored, so a missing
        /// service makes construction fail instead of a later call.
        /// </summary>
        public CompanyService(
            IAreaLevelService areaLevelService,
            ICompanyModuleService companyModuleService,
            ICompanySettingService companySettingService,
            IJobCategoryService jobCategoryService,
            IJobTypeService jobTypeService,
            IJobListingService jobListingService,
            IListingCategoryService listingCategoryService,
            IListingGeneralInfoService listingGeneralInfoService, 
            ICandidateService candidateService)
        {
            Requires.NotNull(areaLevelService);
            Requires.NotNull(companyModuleService);
            Requires.NotNull(companySettingService);
            Requires.NotNull(jobCategoryService);
            Requires.NotNull(jobTypeService);
            Requires.NotNull(jobListingService);
            Requires.NotNull(listingCategoryService);
            Requires.NotNull(listingGeneralInfoService);
            Requires.NotNull(candidateService);

            _areaLevelService = areaLevelService;
            _companyModuleService = companyModuleService;
            _companySettingService = companySettingService;
            _jobCategoryService = jobCategoryService;
            _jobTypeService = jobTypeService;
            _jobListingService = jobListingService;
            _listingCategoryService = listingCategoryService;
            _listingGeneralInfoService = listingGeneralInfoService;
            _candidateService = candidateService;
            // Registers both directions of the Company and CompanyDto map: the Get methods map
            // entities to DTOs, and Save maps a DTO onto an entity.
            Mapper.CreateMap<Company, CompanyDto>().IgnoreAllNonExisting();
            Mapper.CreateMap<CompanyDto, Company>().IgnoreAllNonExisting();
        }

        /// <summary>
        /// Resolves each of the nine dependencies from its own service locator and passes them to
        /// the checking constructor above.
        /// </summary>
        public CompanyService()
            : this(
            ServiceLocator<IAreaLevelService, AreaLevelService>.Instance,
            ServiceLocator<ICompanyModuleService, CompanyModuleService>.Instance,
            ServiceLocator<ICompanySettingService, CompanySettingService>.Instance,
            ServiceLocator<IJobCategoryService, JobCategoryService>.Instance,
            ServiceLocator<IJobTypeService, JobTypeService>.Instance,
            ServiceLocator<IJobListingService, JobListingService>.Instance,
            ServiceLocator<IListingCategoryService, ListingCategoryService>.Instance,
            ServiceLocator<IListingGeneralInfoService, ListingGeneralInfoService>.Instance,
            ServiceLocator<ICandidateService, CandidateService>.Instance)
        {
        }

        #endregion
        #region Members

        private readonly IAreaLevelService _areaLevelService;
        private readonly ICompanyModuleService _companyModuleService;
        private readonly ICompanySettingService _companySettingService;
        private readonly IJobCategoryService _jobCategoryService;
        private readonly IJobTypeService _jobTypeService;
        private readonly IJobListingService _jobListingService;
        private readonly IListingCategoryService _listingCategoryService;
        private readonly IListingGeneralInfoService _listingGeneralInfoService;
        private readonly ICandidateService _candidateService;

        #endregion

        #region Methods

        protected override Func<ICompanyService> GetFactory()
        {
            return () => new CompanyService();
        }

        /// <summary>
        /// Keeps only the companies of the given portal and sorts them by CompanyName before
        /// mapping; a portal with no companies yields an empty sequence.
        /// </summary>
        public IEnumerable<CompanyDto> GetAll(int portalId)
        {
            return Mapper.Map<IEnumerable<CompanyDto>>(GenericService<Company>.GetAll().Where(c => c.PortalId == portalId).OrderBy(c => c.CompanyName));
        }

        /// <summary>
        /// Same shape as GetAll, but filtered by the owning user instead of the portal, so the
        /// result can span portals.
        /// </summary>
        public IEnumerable<CompanyDto> GetAllByUserId(int userId)
        {
            return Mapper.Map<IEnumerable<CompanyDto>>(GenericService<Company>.GetAll().Where(c => c.UserId == userId).OrderBy(c => c.CompanyName));
        }

        public CompanyDto GetById(Guid id)
        {
            return Mapper.Map<CompanyDto>(GenericService<Company>.GetById(id));
        }

        /// <summary>
        /// A DTO without an Id creates a company, and one with an Id updates the stored one; either
        /// way, the return value is the Id the entity holds after the write.
        /// </summary>
        public Guid Save(int portalId, CompanyDto companyDto)
        {
            Company company;

            if (!companyDto.Id.HasValue)
            {
                company = new Company();
                Mapper.Map(companyDto, company);
                // Set after mapping, so the portalId argument replaces whatever PortalId the DTO
                // mapping produced; the update branch does not use portalId at all.
                company.PortalId = portalId;
                GenericService<Company>.Create(company);
            }
            else
            {
                // Loads the stored entity first, so the DTO is mapped onto the existing record
                // rather than onto a fresh object.
                company = GenericService<Company>.GetById(companyDto.Id.Value);
                Mapper.Map(companyDto, company);
                GenericService<Company>.Update(company);
            }

            return company.Id;
        }

        /// <summary>
        /// Works from dependent data toward the company itself: first candidates, then each job
        /// listing one at a time, then the company's job types, job categories, listing categories,
        /// listing general info and area levels, then each module link, then the settings, and the
        /// Company row last. Any exception from any step is caught and reported as false, and no
        /// later step runs.
        /// </summary>
        public bool Delete(Guid companyId)
        {
            try
            {
                _candidateService.DeleteByCompanyId(companyId);

                var jobListings = _jobListingService.GetAll(companyId);
                foreach (var jobListing in jobListings)
                {
                    // The listing Id is nullable; Value throws if it is missing, which ends the
                    // whole delete with false.
                    _jobListingService.Delete(jobListing.Id.Value);
                }

                _jobTypeService.DeleteAll(companyId);
                _jobCategoryService.DeleteAll(companyId);
                _listingCategoryService.DeleteAll(companyId);
                _listingGeneralInfoService.DeleteAll(companyId);
                _areaLevelService.DeleteAll(companyId);

                var moduleIds = _companyModuleService.GetModuleIds(companyId);
                foreach (var moduleId in moduleIds)
                {
                    _companyModuleService.Delete(moduleId, companyId);
                }

                _companySettingService.DeleteAll(companyId);

                GenericService<Company>.Delete(companyId);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// True when at least one company belongs to the portal; it reads through all companies to
        /// decide.
        /// </summary>
        public bool Exist(int portalId)
        {
            return GenericService<Company>.GetAll().Any(c => c.PortalId == portalId);
        }

        /// <summary>
        /// Loads the whole entity only to return its Email.
        /// </summary>
        public string GetEmailAddress(Guid companyId)
        {
            var company = GenericService<Company>.GetById(companyId);
            return company.Email;
        }

        #endregion
    }
}
