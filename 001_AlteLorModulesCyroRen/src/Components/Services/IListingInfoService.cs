/*
 * Declares listing info held per listing and language: get by Guid or by listing plus language,
 * add a language, save and delete.
 */
using System;
using AlteLor.Modules.CyroRen.TransferObjects;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public interface IListingInfoService
    {
        ListingInfoDto GetById(Guid id);
        /// <summary>
        /// The method name spells "info" in lowercase, and callers must use it exactly as spelled.
        /// </summary>
        ListingInfoDto GetListinginfo(Guid listingId, string languageCode);
        void AddLanguage(Guid listingId, string languageCode);
        Guid Save(Guid listingId, ListingInfoDto listingInfoDto);
        bool DeleteByLanguage(Guid listingId, string languageCode);
        bool DeleteAll(Guid listingId);
    }
}
