/*
 * Stores per-language info text for a job listing, converting between ListingInfo entities and
 * DTOs with AutoMapper and persisting through the generic entity service. Unlike the general-info
 * service it has no injected dependency, and its read uses the language code as given, matched
 * ignoring case. AddLanguage seeds a placeholder row and Save creates or updates by Id. The two
 * delete methods remove every row of a listing, either in one language or in all.
 */
namespace AlteLor.Modules.CyroRen.Components.Services
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Web;
    using AutoMapper;
    using DotNetNuke.Common;
    using DotNetNuke.Entities.Portals;
    using AlteLor.Modules.CyroRen.Mapping;
    using DotNetNuke.Framework;
    using AlteLor.Modules.CyroRen.Backend.Domain;
    using AlteLor.Modules.CyroRen.TransferObjects;

    public class ListingInfoService : ServiceLocator<IListingInfoService, ListingInfoService>, IListingInfoService
    {
        /// <summary>
        /// Registers both maps on the static Mapper on every construction; the Map calls in the
        /// other methods rely on this.
        /// </summary>
        public ListingInfoService()
        {
            Mapper.CreateMap<ListingInfo, ListingInfoDto>()
                .IgnoreAllNonExisting();
            Mapper.CreateMap<ListingInfoDto, ListingInfo>()
                .IgnoreAllNonExisting();
        }

        protected override Func<IListingInfoService> GetFactory()
        {
            return () => new ListingInfoService();
        }
        public ListingInfoDto GetById(Guid id)
        {
            return Mapper.Map<ListingInfoDto>(GenericService<ListingInfo>.GetById(id));
        }

        public ListingInfoDto GetListinginfo(Guid listingId, string languageCode)
        {
            // Returns the first matching row, or null when the listing has none in that language.
            var listinginfo = GenericService<ListingInfo>.GetAll().FirstOrDefault(c => c.JobListingId == listingId
                && string.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase));

            if (listinginfo == null) return null;

            return Mapper.Map<ListingInfoDto>(listinginfo);
        }

        public void AddLanguage(Guid listingId, string languageCode)
        {
            GenericService<ListingInfo>.Create(new ListingInfo()
            {
                JobListingId = listingId,
                LanguageCode = languageCode,
                InfoValue = "(new!)"
            });
        }
        public Guid Save(Guid listingId, ListingInfoDto listingInfoDto)
        {
            ListingInfo listinginfo;

            // A null or empty Id creates a row whose listing is set from listingId after mapping.
            // Any other Id loads that row and overwrites it, keeping its stored listing.
            if (listingInfoDto.Id == null || listingInfoDto.Id == Guid.Empty)
            {

                listinginfo = new ListingInfo();
                Mapper.Map(listingInfoDto, listinginfo);
                listinginfo.JobListingId = listingId;
                GenericService<ListingInfo>.Create(listinginfo);
            }
            else
            {
                listinginfo = GenericService<ListingInfo>.GetById(listingInfoDto.Id.Value);
                Mapper.Map(listingInfoDto, listinginfo);
                GenericService<ListingInfo>.Update(listinginfo);
            }
            return listinginfo.Id;
        }
        public bool DeleteByLanguage(Guid listingId, string languageCode)
        {
            try
            {
                // Exact, case-sensitive code match; every matching row is removed, and finding
                // none still returns true.
                foreach (ListingInfo listinginfo in GenericService<ListingInfo>.GetAll().Where(c => c.JobListingId == listingId && c.LanguageCode == languageCode))
                    GenericService<ListingInfo>.Delete(listinginfo);
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }
        public bool DeleteAll(Guid listingId)
        {
            try
            {
                // Any exception stops the loop and returns false, and rows deleted before it stay
                // deleted.
                foreach (ListingInfo listinginfo in GenericService<ListingInfo>.GetAll().Where(c => c.JobListingId == listingId))
                    GenericService<ListingInfo>.Delete(listinginfo);
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }

    }
}
