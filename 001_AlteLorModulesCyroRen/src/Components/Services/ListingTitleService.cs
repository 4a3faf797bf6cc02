/*
 * Stores the per-language titles of a job listing and persists them through
 * GenericService<ListingTitle>. AutoMapper converts between ListingTitle entities and
 * ListingTitleDto. A listing can hold titles in several language codes, and lookups and deletes
 * filter the full title set in memory by listing id and language.
 */
using System;
using System.Linq;
using AutoMapper;
using DotNetNuke.Framework;
using AlteLor.Modules.CyroRen.Backend.Domain;
using AlteLor.Modules.CyroRen.Mapping;
using AlteLor.Modules.CyroRen.TransferObjects;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public class ListingTitleService : ServiceLocator<IListingTitleService, ListingTitleService>, IListingTitleService
    {

        #region Constructor

        /// <summary>
        /// Each construction registers both mapping directions on the static Mapper, so the
        /// instance made by GetFactory has them in place before any of its methods map.
        /// </summary>
        public ListingTitleService()
        {
            Mapper.CreateMap<ListingTitle, ListingTitleDto>()
                .IgnoreAllNonExisting();

            Mapper.CreateMap<ListingTitleDto, ListingTitle>()
                .IgnoreAllNonExisting();
        }
        #endregion

        #region ServiceLocator
        protected override Func<IListingTitleService> GetFactory()
        {
            return () => new ListingTitleService();
        }
        #endregion

        public ListingTitleDto GetById(Guid id)
        {
            return Mapper.Map<ListingTitleDto>(GenericService<ListingTitle>.GetById(id));
        }

        public ListingTitleDto GetListingTitle(Guid listingId, string languageCode)
        {
            // Scans every stored title and returns the first match. The language code is compared
            // ignoring case under the current culture.
            var listingTitle =
                GenericService<ListingTitle>.GetAll().FirstOrDefault(
                    c => c.JobListingId == listingId && String.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase));

            if (listingTitle == null)
                return null;

            return Mapper.Map<ListingTitleDto>(listingTitle);
        }

        public void AddLanguage(Guid listingId, string languageCode)
        {
            // Nothing here checks for an existing title with this listing and code, so each call
            // adds one more row.
            ListingTitle listingTitle = new ListingTitle
                                            {
                                                JobListingId = listingId,
                                                LanguageCode = languageCode,
                                                Title = "(new!)"
                                            };

            GenericService<ListingTitle>.Create(listingTitle);
        }

        public Guid Save(Guid listingId, ListingTitleDto listingTitleDto)
        {
            ListingTitle listingTitle = new ListingTitle();

            // A null or empty Id means a new title. The DTO is mapped onto a fresh entity and
            // JobListingId is set afterwards, so listingId overrides any value the DTO carried.
            if (listingTitleDto.Id == null || listingTitleDto.Id == Guid.Empty)
            {
                Mapper.Map(listingTitleDto, listingTitle);
                listingTitle.JobListingId = listingId;
                GenericService<ListingTitle>.Create(listingTitle);
            }
            else
            {
                // Otherwise the stored entity is loaded and overwritten from the DTO. listingId is
                // not applied on this path.
                listingTitle = GenericService<ListingTitle>.GetById(listingTitleDto.Id.Value);
                Mapper.Map(listingTitleDto, listingTitle);
                GenericService<ListingTitle>.Update(listingTitle);
            }

            // On the create path this is the id the entity holds after Create.
            return listingTitle.Id;
        }

        public bool DeleteByLanguage(Guid listingId, string languageCode)
        {
            try
            {
                // Unlike GetListingTitle, this compares the language code exactly, so case
                // matters.
                foreach (ListingTitle listingTitle in GenericService<ListingTitle>.GetAll().Where(c => c.JobListingId == listingId && c.LanguageCode == languageCode))
                    GenericService<ListingTitle>.Delete(listingTitle);
                return true;
            }
            catch (Exception)
            {

                // An exception during the lookup or any delete returns false instead of
                // propagating.
                return false;
            }
        }

        public bool DeleteAll(Guid listingId)
        {
            try
            {
                foreach (ListingTitle listingTitle in GenericService<ListingTitle>.GetAll().Where(c => c.JobListingId == listingId))
                    GenericService<ListingTitle>.Delete(listingTitle);
                // Also returns true when the listing had no titles.
                return true;
            }
            catch (Exception)
            {

                return false;
            }
        }
    }
}
