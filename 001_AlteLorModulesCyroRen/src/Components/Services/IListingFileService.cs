/*
 * Declares file records attached to a listing: fetch one by Guid, list a listing's files with or
 * without a language filter, save, and delete.
 */
using System;
using System.Collections.Generic;
using AlteLor.Modules.CyroRen.TransferObjects;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public interface IListingFileService
    {
        ListingFileDto GetById(Guid id);
        IEnumerable<ListingFileDto> GetAll(Guid listingId);
        IEnumerable<ListingFileDto> GetAll(Guid listingId, string languageCode);
        /// <summary>
        /// Save takes the owning listing Guid apart from the DTO and returns a Guid.
        /// </summary>
        Guid Save(Guid listingId, ListingFileDto listingFileDto);
        bool Delete(Guid id);
        bool DeleteAll(Guid listingId);
    }
}
