/*
 * Declares general listing info held per company and language, with read, add-language, save and
 * delete operations.
 */
using System;
using AlteLor.Modules.CyroRen.TransferObjects;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public interface IListingGeneralInfoService
    {
        ListingGeneralInfoDto GetById(Guid id);
        /// <summary>
        /// Keyed by company rather than by listing, unlike the title and info contracts.
        /// </summary>
        ListingGeneralInfoDto GetListingGeneralInfo(Guid companyId, string languageCode);
        void AddLanguage(Guid companyId, string languageCode);
        Guid Save(Guid companyId, ListingGeneralInfoDto listingGeneralInfoDto);
        /// <summary>
        /// Removes one language for the company; DeleteAll takes only the company Guid.
        /// </summary>
        bool Delete(Guid companyId, string languageCode);
        bool DeleteAll(Guid companyId);
    }
}
