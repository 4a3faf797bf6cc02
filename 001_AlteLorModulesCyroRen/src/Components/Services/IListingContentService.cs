/*
 * Declares listing content keyed by listing, listing category and language. Content can be deleted
 * by language, by category or for a whole listing.
 */
using System;
using AlteLor.Modules.CyroRen.TransferObjects;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public interface IListingContentService
    {
        ListingContentDto GetById(Guid id);
        /// <summary>
        /// Needs all four keys, company, listing and category Guids plus a language code, to return
        /// one content DTO.
        /// </summary>
        ListingContentDto GetListingContent(Guid companyId, Guid listingId, Guid listingCategoryId, string languageCode);
        void AddLanguage(Guid listingId, Guid listingCategoryId, string languageCode);
        Guid Save(Guid listingId, ListingContentDto listingContentDto);
        bool DeleteByLanguage(Guid listingId, string languageCode);
        bool DeleteByCategoryId(Guid listingCategoryId);
        bool DeleteAll(Guid listingId);
    }
}
