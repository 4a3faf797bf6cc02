/*
 * Keeps one block of general listing text per company and language, mapped to and from DTOs with
 * AutoMapper and stored through the generic entity service. Reads first ask the basic setting
 * service which language to use for the company and current portal, then match the stored language
 * code ignoring case. Deletes match the given code exactly instead. AddLanguage seeds a
 * placeholder row that Save later overwrites by Id, and the constructor's mapping registration
 * must run before any Map call.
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

    public class ListingGeneralInfoService : ServiceLocator<IListingGeneralInfoService, ListingGeneralInfoService>, IListingGeneralInfoService
    {
        private readonly IBasicSettingService _basicSettingService;
        /// <summary>
        /// Registers both maps on the static Mapper each time an instance is built; members with no
        /// counterpart on the other side are ignored.
        /// </summary>
        public ListingGeneralInfoService(IBasicSettingService basicSettingService)
        {
            Requires.NotNull(basicSettingService);
            _basicSettingService = basicSettingService;

            Mapper.CreateMap<ListingGeneralInfo, ListingGeneralInfoDto>()
                .IgnoreAllNonExisting();
            Mapper.CreateMap<ListingGeneralInfoDto, ListingGeneralInfo>()
                .IgnoreAllNonExisting();
        }
        /// <summary>
        /// Used by the locator's factory; takes the setting service from that service's own locator
        /// instance.
        /// </summary>
        public ListingGeneralInfoService() : this(ServiceLocator<IBasicSettingService, BasicSettingService>.Instance) { }
        protected override Func<IListingGeneralInfoService> GetFactory()
        {
            return () => new ListingGeneralInfoService();
        }
        public ListingGeneralInfoDto GetById(Guid id)
        {
            return Mapper.Map<ListingGeneralInfoDto>(GenericService<ListingGeneralInfo>.GetById(id));
        }

        public ListingGeneralInfoDto GetListingGeneralInfo(Guid companyId, string languageCode)
        {
            // The requested code is replaced by the setting service's choice for this company and
            // portal, so the caller's code may not be the one searched.
            languageCode = _basicSettingService.GetLanguage(languageCode, companyId, PortalSettings.Current.PortalId);
            // If duplicates exist the first match wins; the comparison ignores case under the
            // current culture.
            var listingGeneralInfo = GenericService<ListingGeneralInfo>.GetAll().FirstOrDefault(c => c.CompanyId == companyId
                && string.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase));

            // Null when the company has no row in the resolved language.
            if (listingGeneralInfo == null) return null;

            return Mapper.Map<ListingGeneralInfoDto>(listingGeneralInfo);
        }

        public void AddLanguage(Guid companyId, string languageCode)
        {
            // The placeholder text marks the new language row until it is edited and saved.
            GenericService<ListingGeneralInfo>.Create(new ListingGeneralInfo()
                {
                    CompanyId = companyId,
                    LanguageCode = languageCode,
                    GeneralInfo = "(new!)"
                });
        }

        public Guid Save(Guid companyId, ListingGeneralInfoDto listingGeneralInfoDto)
        {
            ListingGeneralInfo listingGeneralInfo;
            // A null or empty Id creates a row tied to companyId. Otherwise the row with that Id
            // is loaded, overwritten from the DTO and updated, and it keeps its stored company.
            if (listingGeneralInfoDto.Id == null || listingGeneralInfoDto.Id == Guid.Empty)
            {

                listingGeneralInfo = new ListingGeneralInfo();
                Mapper.Map(listingGeneralInfoDto, listingGeneralInfo);
                listingGeneralInfo.CompanyId = companyId;
                GenericService<ListingGeneralInfo>.Create(listingGeneralInfo);
            }
            else
            {
                listingGeneralInfo = GenericService<ListingGeneralInfo>.GetById(listingGeneralInfoDto.Id.Value);
                Mapper.Map(listingGeneralInfoDto, listingGeneralInfo);
                GenericService<ListingGeneralInfo>.Update(listingGeneralInfo);
            }
            return listingGeneralInfo.Id;
        }

        public bool Delete(Guid companyId, string languageCode)
        {
            try
            {
                // Exact, case-sensitive code match here, unlike the read. Only the first match is
                // removed, and a missing row still returns true.
                var listingGeneralInfo = GenericService<ListingGeneralInfo>.GetAll().FirstOrDefault(c => c.CompanyId == companyId && c.LanguageCode == languageCode);
                if (listingGeneralInfo != null)
                    GenericService<ListingGeneralInfo>.Delete(listingGeneralInfo);
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }

        public bool DeleteAll(Guid companyId)
        {
            try
            {
                // Removes every language row of the company; an exception partway returns false
                // after the earlier deletes have happened.
                foreach (ListingGeneralInfo listingGeneralInfo in GenericService<ListingGeneralInfo>.GetAll().Where(c => c.CompanyId == companyId))
                    GenericService<ListingGeneralInfo>.Delete(listingGeneralInfo);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
