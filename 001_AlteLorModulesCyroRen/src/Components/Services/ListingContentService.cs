/*
 * Stores the text of a job listing per listing category and language, where one ListingContent row
 * is identified by JobListingId, ListingCategoryId and LanguageCode. Lookups resolve the language
 * through the basic setting service and the current portal, then search
 * GenericService<ListingContent> and map the row to a DTO with the AutoMapper maps that the
 * constructor registers. Save builds on GetListingContent to choose between creating and updating
 * a row, and AddLanguage seeds a placeholder row for a new language. The delete methods remove
 * rows by listing and language, by category or by listing, and return false when a delete throws.
 */
namespace AlteLor.Modules.CyroRen.Components.Services
{
    using System;
    using System.Linq;
    using AutoMapper;
    using DotNetNuke.Common;
    using DotNetNuke.Entities.Portals;
    using DotNetNuke.Framework;
    using AlteLor.Modules.CyroRen.Mapping;
    using TransferObjects;
    using AlteLor.Modules.CyroRen.Backend.Domain;

    /// <summary>
    /// ListingContentService
    /// </summary>
    public class ListingContentService : ServiceLocator<IListingContentService, ListingContentService>, IListingContentService
    {
        /// <summary>
        /// Resolves the language code used by GetListingContent; it cannot be null after the
        /// constructor.
        /// </summary>
        private readonly IBasicSettingService _basicSettingService;

        // Constructor
        public ListingContentService(IBasicSettingService basicSettingService)
        {
            // Rejects a missing service; the two maps registered below live in the static Mapper
            // and serve every Map call in this class.
            Requires.NotNull(basicSettingService);
            _basicSettingService = basicSettingService;

            // Domain -> Dto
            Mapper.CreateMap<ListingContent, ListingContentDto>().IgnoreAllNonExisting();

            // Dto -> Domain
            Mapper.CreateMap<ListingContentDto, ListingContent>().IgnoreAllNonExisting();
        }

        /// <summary>
        /// Used by the locator's factory; it takes the setting service from that service's
        /// ServiceLocator instance.
        /// </summary>
        public ListingContentService()
            : this(ServiceLocator<IBasicSettingService, BasicSettingService>.Instance)
        {
        }

        #region ServicesLocator

        protected override Func<IListingContentService> GetFactory()
        {
            // ServiceLocator calls this factory to create the instance returned by Instance.
            return () => new ListingContentService();
        }

        #endregion
        
        /// <summary>
        /// Gets a ListingContentDto.
        /// </summary>
        public ListingContentDto GetById(Guid id)
        {
            return Mapper.Map<ListingContentDto>(GenericService<ListingContent>.GetById(id));
        }
        
        /// <summary>
        /// Gets a ListingContentDto.
        /// </summary>
        public ListingContentDto GetListingContent(Guid companyId, Guid listingId, Guid listingCategoryId, string languageCode)
        {
            // Get language via basic setting service
            languageCode = _basicSettingService.GetLanguage(languageCode, companyId, PortalSettings.Current.PortalId);
            
            // FirstOrDefault keeps a single row if several match the same listing, category and
            // language; the language match is case-insensitive under the current culture.
            var listingContent = GenericService<ListingContent>.GetAll()
                .FirstOrDefault(c => c.JobListingId == listingId && 
                                    string.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase)
                                    && c.ListingCategoryId == listingCategoryId);
            // When no row exists for that combination, the result is null rather than an empty
            // DTO, and Save relies on this to choose between create and update.
            if (listingContent == null)
                return null;

            return Mapper.Map<ListingContentDto>(listingContent);
        }


        /// <summary>
        /// Creates empty listing content record with specific language
        /// </summary>
        public void AddLanguage(Guid listingId, Guid listingCategoryId, string languageCode)
        {
            // Fills ContentValue with the "(new!)" placeholder; no content from other languages is
            // copied.
            GenericService<ListingContent>.Create(new ListingContent
            {
                JobListingId = listingId,
                LanguageCode = languageCode,
                ListingCategoryId = listingCategoryId,
                ContentValue = "(new!)"
            });
        }

        /// <summary>
        /// Save one listing content
        /// </summary>
        public Guid Save(Guid listingId, ListingContentDto listingContentDto)
        {
            // The listing is loaded only for its CompanyId, which GetListingContent needs to
            // resolve the language.
            var jobListing = GenericService<JobListing>.GetById(listingId);
            // The lookup uses the DTO's JobListingId, whereas a created row takes the listingId
            // argument; the update branch keeps whatever JobListingId the DTO maps in.
            var listingContent = GetListingContent(jobListing.CompanyId,
                                                listingContentDto.JobListingId,
                                                listingContentDto.ListingCategoryId,
                                                listingContentDto.LanguageCode);

            ListingContent entity;
            if (listingContent == null)
            {
                entity = new ListingContent();
                Mapper.Map(listingContentDto, entity);
                // Set after mapping, so listingId overrides the DTO's value.
                entity.JobListingId = listingId;
                GenericService<ListingContent>.Create(entity);
            }
            else
            {
                // Loads the entity by the found row's Id and maps the DTO over it, so the DTO's
                // fields replace the stored values.
                entity = GenericService<ListingContent>.GetById((Guid)listingContent.Id);
                Mapper.Map(listingContentDto, entity);
                GenericService<ListingContent>.Update(entity);
            }
            // Returns the Id of the entity that was created or updated.
            return entity.Id;

        }

        /// <summary>
        /// Deletes all content of a job listing with a specific language
        /// </summary>
        public bool DeleteByLanguage(Guid listingId, string languageCode)
        {
            try
            {
                // The language match here is exact and case-sensitive, unlike GetListingContent.
                // Rows are passed to Delete as entities, and any exception becomes false without
                // restoring rows already removed.
                foreach (var listingContent in GenericService<ListingContent>.GetAll().Where(c => c.JobListingId == listingId && c.LanguageCode == languageCode))
                {
                    GenericService<ListingContent>.Delete(listingContent);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes all content of a job listing category
        /// </summary>
        public bool DeleteByCategoryId(Guid listingCategoryId)
        {
            try
            {
                // Removes the content of this category for every listing and language.
                foreach (var listingContent in GenericService<ListingContent>.GetAll().Where(c => c.ListingCategoryId == listingCategoryId))
                {
                    GenericService<ListingContent>.Delete(listingContent);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes all listing content of a listing 
        /// </summary>
        public bool DeleteAll(Guid listingId)
        {
            try
            {
                // Removes the content of every category and language of the listing.
                foreach (var listingContent in GenericService<ListingContent>.GetAll().Where(c => c.JobListingId == listingId))
                {
                    GenericService<ListingContent>.Delete(listingContent);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

    }
}
