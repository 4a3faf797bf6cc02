/*
 * Manages a company's Language rows and keeps other localized data in step with them. Saving a new
 * language first stores the Language row and then asks five services to create localized copies of
 * their rows for the new code, while saving an existing one only updates the stored row. Deleting
 * walks the dependent data in a fixed order, from per-listing texts through categories, job types,
 * areas and area levels to general info, and removes the Language row last. Collaborators are
 * injected, or the parameterless constructor takes them from their ServiceLocator instances.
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
    public class LanguageService : ServiceLocator<ILanguageService, LanguageService>, ILanguageService
    {
        private readonly IListingCategoryService _listingCategoryService;
        private readonly IJobTypeService _jobTypeService;
        private readonly IJobCategoryService _jobCategoryService;
        private readonly IAreaLevelService _areaLevelService;
        private readonly IAreaService _areaService;
        private readonly IListingGeneralInfoService _listingGeneralInfoService;
        private readonly IJobListingService _jobListingService;
        private readonly IListingTitleService _listingTitleService;
        private readonly IListingInfoService _listingInfoService;
        private readonly IListingContentService _listingContentService;

        /// <summary>
        /// Each collaborator must be non-null before it is stored, and the Language maps are
        /// registered with AutoMapper on every construction.
        /// </summary>
        public LanguageService(
            IListingCategoryService listingCategoryService, 
            IJobTypeService jobTypeService, 
            IJobCategoryService jobCategoryService,
            IAreaLevelService areaLevelService,
            IAreaService areaService,
            IListingGeneralInfoService listingGeneralInfoService,
            IJobListingService jobListingService,
            IListingTitleService listingTitleService,
            IListingInfoService listingInfoService,
            IListingContentService listingContentService
            )
        {
            Requires.NotNull(listingCategoryService);
            _listingCategoryService = listingCategoryService;
            Requires.NotNull(jobTypeService);
            _jobTypeService = jobTypeService;
            Requires.NotNull(jobCategoryService);
            _jobCategoryService = jobCategoryService;
            Requires.NotNull(areaLevelService);
            _areaLevelService = areaLevelService;
            Requires.NotNull(areaService);
            _areaService= areaService;
            Requires.NotNull(listingGeneralInfoService);
            _listingGeneralInfoService = listingGeneralInfoService;
            Requires.NotNull(jobListingService);
            _jobListingService = jobListingService;
            Requires.NotNull(listingTitleService);
            _listingTitleService = listingTitleService;
            Requires.NotNull(listingInfoService);
            _listingInfoService = listingInfoService;
            Requires.NotNull(listingContentService);
            _listingContentService = listingContentService;
            
            Mapper.CreateMap<Language, LanguageDto>()
                .IgnoreAllNonExisting();

            Mapper.CreateMap<LanguageDto, Language>()
                .IgnoreAllNonExisting();
        }

        /// <summary>
        /// GetFactory uses this constructor, and each dependency comes from that service's own
        /// Instance.
        /// </summary>
        public LanguageService()
            : this(ListingCategoryService.Instance, JobTypeService.Instance, JobCategoryService.Instance, 
                        AreaLevelService.Instance, AreaService.Instance,
                        ListingGeneralInfoService.Instance, JobListingService.Instance,
                        ListingTitleService.Instance, ListingInfoService.Instance, ListingContentService.Instance) 
        {}

        protected override Func<ILanguageService> GetFactory()
        {
            return () => new LanguageService();
        }

        /// <summary>
        /// Returns the company's languages sorted by LanguageName.
        /// </summary>
        public IEnumerable<LanguageDto> GetAll(Guid companyId)
        {
            return Mapper.Map<IEnumerable<LanguageDto>>(
                         GenericService<Language>.GetAll().Where(c => c.CompanyId == companyId)
                         .OrderBy(c => c.LanguageName)
                       );
        }

        public LanguageDto GetById(Guid id)
        {
            var language = GenericService<Language>.GetById(id);
            return Mapper.Map<LanguageDto>(language);
        }

        public Guid Save(Guid companyId, LanguageDto languageDto)
        {
            Language entity;

            // A null Id marks a new language; any other Id must refer to a stored row, which is
            // loaded and overwritten.
            if (languageDto.Id == null)
            {
                entity = new Language();
                Mapper.Map(languageDto, entity);
                // CompanyId comes from the argument, not from the DTO.
                entity.CompanyId = companyId;
                GenericService<Language>.Create(entity);
                // should have a localization for every language available
                _listingCategoryService.AddLanguage(companyId, entity.LanguageCode);
                // Only these five services receive the new code, and only after the Language row
                // is created; for job types this adds one copy per job type with " (!)" appended
                // to the text.
                _jobTypeService.AddLanguage(companyId, entity.LanguageCode);
                _jobCategoryService.AddLanguage(companyId, entity.LanguageCode);
                _areaLevelService.AddLanguage(companyId, entity.LanguageCode);
                _listingGeneralInfoService.AddLanguage(companyId, entity.LanguageCode);
            }
            else
            {
                // An existing language is only updated in its own row; this branch calls no other
                // service, so rows stored under a previous code stay as they are.
                entity = GenericService<Language>.GetById(languageDto.Id.Value);
                Mapper.Map(languageDto, entity);
                GenericService<Language>.Update(entity);
            }

            // Returns the Id held by the entity after Create, or the Id of the loaded row on
            // update.
            return entity.Id;
        }

        public bool Delete(Guid languageId)
        {
            try
            {
                // The stored language's company and code drive every step below; if GetById yields
                // null, the first member access throws and the method returns false.
                Language language = GenericService<Language>.GetById(languageId);

                // first delete JobListings that are dependent
                foreach (JobListingDto jobListingDto in _jobListingService.GetAll(language.CompanyId))
                {
                    // For each job listing of the company, its title, info and content rows in
                    // this language are removed first; Id.Value throws for a listing without an
                    // Id, which ends the whole deletion with false.
                    _listingTitleService.DeleteByLanguage(jobListingDto.Id.Value, language.LanguageCode);
                    _listingInfoService.DeleteByLanguage(jobListingDto.Id.Value, language.LanguageCode);
                    _listingContentService.DeleteByLanguage(jobListingDto.Id.Value, language.LanguageCode);
                }
                // then listingCategory
                _listingCategoryService.Delete(language.CompanyId, language.LanguageCode);
                // then jobType
                _jobTypeService.Delete(language.CompanyId, language.LanguageCode);
                // then jobCategory
                _jobCategoryService.Delete(language.CompanyId, language.LanguageCode);
                // then areaLevel
                foreach (AreaLevelDto areaLevelDto in _areaLevelService.GetAll(language.CompanyId))
                {
                    // Areas are deleted for each area level row in this language while those rows
                    // still exist, because the area levels themselves are removed right after;
                    // this match uses ==, so it is case-sensitive.
                    if (areaLevelDto.LanguageCode == language.LanguageCode)
                    {
                        _areaService.Delete(areaLevelDto.AreaLevelId, language.LanguageCode);
                    }
                }
                _areaLevelService.Delete(language.CompanyId, language.LanguageCode);
                // then listingGeneralInfo
                _listingGeneralInfoService.Delete(language.CompanyId, language.LanguageCode);

                // finally language
                GenericService<Language>.Delete(languageId);

                // True is returned once the Language row is deleted, even if a sub-service's own
                // Delete reported false, because those bool results are not checked.
                return true;
            }
            catch (Exception)
            {
                // Any exception stops the sequence with false, and the steps already finished stay
                // done.
                return false;
            }
        }

    }
}
