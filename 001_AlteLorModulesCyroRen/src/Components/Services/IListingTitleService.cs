/*
 * Declares listing titles held per listing and language, with the same set of operations as the
 * listing info contract.
 */
using System;
using AlteLor.Modules.CyroRen.TransferObjects;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public interface IListingTitleService
    {
        ListingTitleDto GetById(Guid id);
        ListingTitleDto GetListingTitle(Guid listingId, string languageCode);
        void AddLanguage(Guid listingId, string languageCode);
        Guid Save(Guid listingId, ListingTitleDto listingTitleDto);
        /// <summary>
        /// Takes a language code, while DeleteAll takes only the listing Guid.
        /// </summary>
        bool DeleteByLanguage(Guid listingId, string languageCode);
        bool DeleteAll(Guid listingId);
    }
}
