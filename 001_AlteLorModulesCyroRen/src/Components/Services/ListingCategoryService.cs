/*
 * Manages listing categories for a company, where one category is stored as several rows that
 * share a ListingCategoryId and differ by LanguageCode. Reads go through
 * GenericService<ListingCategory>, are filtered and sorted with LINQ, and are converted to
 * ListingCategoryDto by AutoMapper maps that the constructor registers. Writes map DTOs back onto
 * domain entities before handing them to GenericService. AddLanguage clones one row per category
 * into a new language, and Create writes one row per language under a fresh shared id. The delete
 * methods remove rows by category, by company and language, or by company, and report a failed
 * delete as false instead of throwing.
 */
namespace AlteLor.Modules.CyroRen.Components.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using AutoMapper;
    using DotNetNuke.Common;
    using DotNetNuke.Entities.Portals;
    using DotNetNuke.Framework;
    using AlteLor.Modules.CyroRen.Mapping;
    using AlteLor.Modules.CyroRen.Backend.Domain;
    using TransferObjects;

    /// <summary>
    /// ListingCategoryService
    /// </summary>
    public class ListingCategoryService : ServiceLocator<IListingCategoryService, ListingCategoryService>, IListingCategoryService
    {
        /// <summary>
        /// Resolves which language code to use for a company and portal; it is set once in the
        /// constructor and cannot be null because of the Requires check.
        /// </summary>
        private readonly IBasicSettingService _basicSettingService;

        // Constructor
        public ListingCategoryService(IBasicSettingService basicSettingService)
        {
            // Throws when no setting service is given, so later GetLanguage calls can rely on it;
            // the constructor also registers both maps in the static Mapper, which every
            // Mapper.Map call in this class depends on.
            Requires.NotNull(basicSettingService);
            _basicSettingService = basicSettingService;

            // Domain -> Dto
            Mapper.CreateMap<ListingCategory, ListingCategoryDto>().IgnoreAllNonExisting();

            // Dto -> Domain
            Mapper.CreateMap<ListingCategoryDto, ListingCategory>().IgnoreAllNonExisting();
        }

        /// <summary>
        /// Parameterless constructor used by the factory; it takes the setting service from that
        /// service's own ServiceLocator instance.
        /// </summary>
        public ListingCategoryService()
            : this(ServiceLocator<IBasicSettingService, BasicSettingService>.Instance)
        {
        }

        #region ServicesLocator

        protected override Func<IListingCategoryService> GetFactory()
        {
            // ServiceLocator calls this factory to build the instance it hands out through
            // Instance.
            return () => new ListingCategoryService();
        }

        #endregion

        /// <summary>
        /// Gets an IEnumerable of ListingCategory.
        /// </summary>
        public IEnumerable<ListingCategoryDto> GetCategories(Guid companyId, string languageCode)
        {
            // Get language via basic setting service
            languageCode = _basicSettingService.GetLanguage(languageCode, companyId, PortalSettings.Current.PortalId);

            // Rows match the resolved language case-insensitively under the current culture, so
            // "EN" and "en" both match, and they come back ordered by SortOrderId.
            return Mapper.Map<IEnumerable<ListingCategoryDto>>(
                GenericService<ListingCategory>.GetAll()
                    .Where(c => c.CompanyId == companyId && string.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase))
                    .OrderBy(c => c.SortOrderId));
        }
        
        /// <summary>
        /// Gets an IEnumerable of all LanguageCode
        /// </summary>
        public IEnumerable<ListingCategoryDto> GetAll(Guid companyId)
        {
            // Every language of the company is returned, grouped by LanguageCode and then by
            // SortOrderId; AddLanguage re-sorts this result for its own needs.
            return Mapper.Map<IEnumerable<ListingCategoryDto>>(
                GenericService<ListingCategory>.GetAll()
                    .Where(c => c.CompanyId == companyId)
                    .OrderBy(c => c.LanguageCode)
                    .ThenBy(c => c.SortOrderId));
        }

        /// <summary>
        /// Gets an IEnumerable by listing category id.
        /// </summary>
        public ListingCategoryDto GetById(Guid id)
        {
            // The argument is a per-language row Id, not the ListingCategoryId shared across
            // languages.
            return Mapper.Map<ListingCategoryDto>(GenericService<ListingCategory>.GetById(id));
        }
        
        /// <summary>
        /// Add new language
        /// </summary>
        public void AddLanguage(Guid companyId, string languageCode)
        {
            // Holds the ListingCategoryId of the previous row as text; starting empty means the
            // first row never matches and is always copied.
            var previousId = "";

            // Sorting by ListingCategoryId puts all language rows of one category next to each
            // other, and sorting by LanguageCode then makes the first of them the copy source. For
            // example, category A with rows "de" and "en" has its "de" row copied and its "en" row
            // skipped.
            foreach (var category in GetAll(companyId).OrderBy(c => c.ListingCategoryId).ThenBy(c => c.LanguageCode))
            {
                if (category.ListingCategoryId.ToString() != previousId)
                {
                    var listingCategory = new ListingCategory();
                    Mapper.Map(category, listingCategory);
                    // Appends " (!)" to the copied name, so "Sales" becomes "Sales (!)" in the new
                    // language.
                    listingCategory.Category = listingCategory.Category + " (!)";
                    listingCategory.LanguageCode = languageCode;
                    GenericService<ListingCategory>.Create(listingCategory);
                }
                // Updated on every row, copied or not, so only the first row of each run of equal
                // ids is copied.
                previousId = category.ListingCategoryId.ToString();
            }
        }

        /// <summary>
        /// Create new list of listing category
        /// </summary>
        public void Create(Guid companyId, List<ListingCategoryDto> listingCategoryDtos)
        {
            // One id is used for the whole list: each DTO is stored as a separate row, and
            // together the rows form one category in several languages. An empty list creates
            // nothing.
            Guid listingCategoryId = Guid.NewGuid();
            foreach (var listingCategoryDto in listingCategoryDtos)
            {
                var entity = new ListingCategory();
                Mapper.Map(listingCategoryDto, entity);
                // CompanyId and ListingCategoryId are set after mapping, so they override whatever
                // the DTO carried.
                entity.CompanyId = companyId;
                entity.ListingCategoryId = listingCategoryId;
                GenericService<ListingCategory>.Create(entity);
            }
        }

        /// <summary>
        /// Update one listing category
        /// </summary>
        public void Update(Guid companyId, ListingCategoryDto listingCategoryDto)
        {
            // A DTO without an Id is ignored and no row is created; otherwise the loaded entity is
            // overwritten with the DTO's mapped values and saved.
            if (listingCategoryDto.Id != null)
            {
                var listingCategory = GenericService<ListingCategory>.GetById((Guid)listingCategoryDto.Id);
                Mapper.Map(listingCategoryDto, listingCategory);
                GenericService<ListingCategory>.Update(listingCategory);
            }
        }
        /// <summary>
        /// Deletes one listing category item
        /// </summary>
        public bool Delete(Guid listingCategoryId)
        {
            try
            {
                // Removes every language row that shares this ListingCategoryId. If a delete
                // throws, false is returned, and rows already deleted are not restored here.
                foreach (var item in GenericService<ListingCategory>.GetAll().Where(c => c.ListingCategoryId == listingCategoryId))
                {
                    DeleteById(item.Id);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes one listing category item
        /// - for deleting language
        /// </summary>
        public bool Delete(Guid companyId, string languageCode)
        {
            try
            {
                // LanguageCode is compared with ==, so unlike GetCategories the match is
                // case-sensitive: "EN" does not delete "en" rows.
                foreach (var item in GenericService<ListingCategory>.GetAll().Where(c => c.CompanyId == companyId && c.LanguageCode == languageCode))
                {
                    DeleteById(item.Id);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        
        /// <summary>
        /// Deletes all listing Categories items 
        /// - for deleting category
        /// </summary>
        public bool DeleteAll(Guid companyId)
        {
            try
            {
                // Removes all rows of the company in every language.
                foreach (var item in GenericService<ListingCategory>.GetAll().Where(c => c.CompanyId == companyId))
                {
                    DeleteById(item.Id);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        // Helpers
        private void DeleteById(Guid id)
        {
            // Deletes one row by its row Id, which is the per-language key rather than
            // ListingCategoryId.
            GenericService<ListingCategory>.Delete(id);
        }
    }
}
