/*
 * Keeps the records that link a candidate to a job listing. It reads, creates, updates, changes
 * the status of and deletes them through GenericService<CandidateListing>, with AutoMapper
 * converting between the entity and CandidateListingDto. GetAll(candidateId) also fills each DTO
 * with display data: the job listing's title, area, job type and category in the portal's default
 * language, plus the first communication's message and its files. The parameterless constructor
 * takes every dependency from its ServiceLocator instance, and GetFactory uses that constructor,
 * so Instance gives a fully wired service. Bulk deletes go through Delete and fold each record's
 * success into one result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using AutoMapper;

using DotNetNuke.Framework;
using DotNetNuke.Entities.Portals;
using AlteLor.Modules.CyroRen.Backend.Domain;
using AlteLor.Modules.CyroRen.Mapping;
using AlteLor.Modules.CyroRen.TransferObjects;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public class CandidateListingService : ServiceLocator<ICandidateListingService, CandidateListingService>, ICandidateListingService
    {
        private readonly ICandidateCommunicationService _candidateCommunicationService;
        private readonly ICandidateFileService _candidateFileService;
        private readonly IListingTitleService _listingTitleService;
        private readonly IAreaService _areaService;
        private readonly IJobCategoryService _jobCategoryService;
        private readonly IJobTypeService _jobTypeService;
        private readonly IBasicSettingService _basicSettingService;

        /// <summary>
        /// Requires.NotNull checks every dependency before any field is assigned, so a null
        /// argument stops construction with no partly built service.
        /// </summary>
        public CandidateListingService(ICandidateCommunicationService candidateCommunicationService, ICandidateFileService candidateFileService,
            IListingTitleService listingTitleService, IAreaService areaService, IJobCategoryService jobCategoryService,IJobTypeService jobTypeService, 
            IBasicSettingService basicSettingService)
        {
            DotNetNuke.Common.Requires.NotNull(candidateCommunicationService);
            DotNetNuke.Common.Requires.NotNull(candidateFileService);
            DotNetNuke.Common.Requires.NotNull(listingTitleService);
            DotNetNuke.Common.Requires.NotNull(areaService);
            DotNetNuke.Common.Requires.NotNull(jobCategoryService);
            DotNetNuke.Common.Requires.NotNull(jobTypeService);
            DotNetNuke.Common.Requires.NotNull(basicSettingService);
            _candidateCommunicationService = candidateCommunicationService;
            _candidateFileService = candidateFileService;
            _listingTitleService = listingTitleService;
            _areaService = areaService;
            _jobCategoryService = jobCategoryService;
            _jobTypeService = jobTypeService;
            _basicSettingService = basicSettingService;

            // The static Mapper is registered in both directions here. GetAll, GetById, Create and
            // Update all call Mapper.Map and rely on these maps, so they are recreated on every
            // construction of the service.
            Mapper.CreateMap<CandidateListing, CandidateListingDto>().IgnoreAllNonExisting();
            Mapper.CreateMap<CandidateListingDto, CandidateListing>().IgnoreAllNonExisting();

        }

        public CandidateListingService()
            : this(ServiceLocator<ICandidateCommunicationService, CandidateCommunicationService>.Instance,
            ServiceLocator<ICandidateFileService, CandidateFileService>.Instance,
            ServiceLocator<IListingTitleService, ListingTitleService>.Instance,
            ServiceLocator<IAreaService, AreaService>.Instance,
            ServiceLocator<IJobCategoryService, JobCategoryService>.Instance,
            ServiceLocator<IJobTypeService, JobTypeService>.Instance,
            ServiceLocator<IBasicSettingService, BasicSettingService>.Instance)
        {

        }

        /// <summary>
        /// ServiceLocator calls this factory to build its instance, using the parameterless
        /// constructor that resolves each dependency from its own locator.
        /// </summary>
        protected override Func<ICandidateListingService> GetFactory()
        {
            return () => new CandidateListingService();
        }

        public IEnumerable<CandidateListingDto> GetAll(Guid candidateId)
        {
            // The default language is read once per call for the current portal, so every lookup
            // in the loop uses the same language. It needs PortalSettings.Current, which ties the
            // call to a portal context.
            var defaultLanguage = _basicSettingService.GetDefaultLanguage(PortalSettings.Current.PortalId);
            // Only records whose CandidateId matches are mapped. The loop below then sets the
            // display fields on each mapped DTO.
            var result = Mapper.Map<IEnumerable<CandidateListingDto>>(GenericService<CandidateListing>.GetAll().Where(c => c.CandidateId == candidateId));
            foreach (var candidateListingDto in result)
            {
                // The listing is used without a null check for AreaId, JobTypeId and
                // JobCategoryId, so each candidate listing's JobListingId must resolve to an
                // existing job listing.
                var listing = GenericService<JobListing>.GetById(candidateListingDto.JobListingId);
                var listingTitle = _listingTitleService.GetListingTitle(candidateListingDto.JobListingId, defaultLanguage);
                var area = _areaService.GetArea(listing.AreaId, defaultLanguage);
                var jobType = _jobTypeService.GetJobType(listing.JobTypeId, defaultLanguage);
                var jobCategory = _jobCategoryService.GetJobCategory(listing.JobCategoryId, defaultLanguage);
                // Only the first communication for this candidate and listing is used. With none,
                // Message stays "" and CandidateFiles stays an empty list. Files are fetched only
                // when that communication has an Id.
                var communicationDto = _candidateCommunicationService.GetAll(candidateId, candidateListingDto.JobListingId).FirstOrDefault();
                var candidateFilesDto = new List<CandidateFileDto>();
                var message = "";
                if (communicationDto != null)
                {
                    message = communicationDto.Message;
                    if (communicationDto.Id.HasValue)
                    {
                        candidateFilesDto = _candidateFileService.GetAll(candidateId, communicationDto.Id.Value).ToList();
                    }
                }
                // Each missing lookup becomes an empty string rather than null. For example, if
                // the area lookup returns null, Area is set to "".
                candidateListingDto.Title = listingTitle != null ? listingTitle.Title : "";
                candidateListingDto.Area = area?.AreaName ?? "";
                candidateListingDto.JobType = jobType?.JobTypeValue ?? "";
                candidateListingDto.JobCategory = jobCategory?.Category ?? "";
                candidateListingDto.Message = message;
                candidateListingDto.CandidateFiles = candidateFilesDto;
                // Status has no null guard, so StatusId must match an existing status.
                candidateListingDto.Status = CandidateStatusService.GetById(candidateListingDto.StatusId).Status;
            }
            return result;
        }

        /// <summary>
        /// No display fields are filled here. Only what the mapping copies from the entity is
        /// returned.
        /// </summary>
        public IEnumerable<CandidateListingDto> GetAllByListingId(Guid listingId)
        {
            return Mapper.Map<IEnumerable<CandidateListingDto>>(GenericService<CandidateListing>.GetAll().Where(c => c.JobListingId == listingId));
        }

        public CandidateListingDto GetById(Guid id)
        {
            return Mapper.Map<CandidateListingDto>(GenericService<CandidateListing>.GetById(id));
        }

        /// <summary>
        /// CandidateId is set after mapping, so the parameter overrides any candidate id carried in
        /// the DTO. The returned Id is read from the entity after Create.
        /// </summary>
        public Guid Create(Guid candidateId, CandidateListingDto candidateListingDto)
        {
            var candidateListing = new CandidateListing();
            Mapper.Map(candidateListingDto, candidateListing);
            candidateListing.CandidateId = candidateId;
            GenericService<CandidateListing>.Create(candidateListing);
            return candidateListing.Id;
        }

        /// <summary>
        /// Id.Value throws if the DTO has no Id. The DTO is mapped onto the stored entity, so its
        /// values overwrite the loaded fields before saving.
        /// </summary>
        public Guid Update(CandidateListingDto candidateListingDto)
        {
            var candidateListing = GenericService<CandidateListing>.GetById(candidateListingDto.Id.Value);
            Mapper.Map(candidateListingDto, candidateListing);
            GenericService<CandidateListing>.Update(candidateListing);
            return candidateListing.Id;
        }

        /// <summary>
        /// Only the first record matching both candidate and listing is changed. If there is no
        /// match, the method returns without saving anything.
        /// </summary>
        public void UpdateStatus(Guid candidateId, Guid listingId, int statusId)
        {
            var candidateListing = GenericService<CandidateListing>.GetAll()
                .FirstOrDefault(c => c.CandidateId == candidateId && c.JobListingId == listingId);
            if (candidateListing == null)
                return;
            candidateListing.StatusId = statusId;
            GenericService<CandidateListing>.Update(candidateListing);
        }

        /// <summary>
        /// Any exception from the lookup or the delete is swallowed and reported as false.
        /// </summary>
        public bool Delete(Guid id)
        {
            try
            {
                var candidateListing = GenericService<CandidateListing>.GetById(id);
                GenericService<CandidateListing>.Delete(candidateListing);
                
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool DeleteByCandidateId(Guid candidateId)
        {
            try
            {
                // result &= lets one failure make the whole result false while the loop still
                // deletes the rest. For example, with three records where the second fails, the
                // result is true & false & true = false, and the other two are still deleted.
                // Delete catches its own errors, so this catch only sees failures from
                // enumeration.
                var result = true;
                foreach (var candidateListing in GenericService<CandidateListing>.GetAll().Where(c => c.CandidateId == candidateId))
                {
                    result &= Delete(candidateListing.Id);
                }

                return result;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Works like DeleteByCandidateId but selects records by JobListingId. Each failed delete
        /// turns the result false, and the loop goes on.
        /// </summary>
        public bool DeleteByListingId(Guid listingId)
        {
            try
            {
                var result = true;
                foreach (var candidateListing in GenericService<CandidateListing>.GetAll().Where(c => c.JobListingId == listingId))
                {
                    result &= Delete(candidateListing.Id);
                }

                return result;
            }
            catch (Exception)
            {
                return false;
            }
        }
       
    }
}
