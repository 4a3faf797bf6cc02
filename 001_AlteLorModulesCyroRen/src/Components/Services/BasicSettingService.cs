/*
 * Keeps per-portal name/value settings on top of GenericService<BasicSetting> and picks a language
 * for a company. Every lookup goes through GetSettingbyName, which loads all settings and matches
 * name and portal in memory. A missing setting reads as an empty string, and SetValue decides
 * between insert and update by that same lookup.
 */
using System;
using System.Linq;
using AlteLor.Modules.CyroRen.Backend.Domain;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public class BasicSettingService : DotNetNuke.Framework.ServiceLocator<IBasicSettingService, BasicSettingService>, IBasicSettingService
    {
        protected override Func<IBasicSettingService> GetFactory()
        {
            return () => new BasicSettingService();
        }

        /// <summary>
        /// Returns an empty string rather than null when the setting does not exist.
        /// </summary>
        public string GetValue(string settingName, int portalId)
        {
            var setting = GetSettingbyName(settingName, portalId);
            return setting == null ? "" : setting.SettingValue;
        }

        /// <summary>
        /// Upserts a setting: the private lookup decides whether to update the found row or create
        /// a new one.
        /// </summary>
        public void SetValue(string settingName, string settingValue, int portalId)
        {
            var exist = true;
            var setting = GetSettingbyName(settingName, portalId);
            if (setting == null)
            {
                setting = new BasicSetting();
                exist = false;
            }

            setting.PortalId = portalId;
            setting.SettingName = settingName;
            // A null value is stored as an empty string, so GetValue never sees null from a row
            // written here.
            setting.SettingValue = settingValue ?? "";

            if (exist)
            {
                GenericService<BasicSetting>.Update(setting);
            }
            else
            {
                GenericService<BasicSetting>.Create(setting);
            }
        }

        public bool Exist(string settingName, int portalId)
        {
            var setting = GetSettingbyName(settingName, portalId);
            return setting != null;
        }

        /// <summary>
        /// True if the portal has at least one setting of any name.
        /// </summary>
        public bool Exist(int portalId)
        {
            return GenericService<BasicSetting>.GetAll().Any(c => c.PortalId == portalId);
        }

        public string GetDefaultLanguage(int portalId)
        {
            var setting = GetSettingbyName("DefaultLanguage", portalId);
            return setting == null ? "" : setting.SettingValue;
        }

        /// <summary>
        /// Keeps currentLanguage if the company has a Language row with that code, compared
        /// case-insensitively; for example "de-de" against a stored "DE-DE" matches and "de-de"
        /// comes back as passed. Otherwise it falls back to the portal's "DefaultLanguage" setting,
        /// which may be empty.
        /// </summary>
        public string GetLanguage(string currentLanguage, Guid companyId, int portalId)
        {
            return GenericService<Language>.GetAll().Count(c => c.CompanyId == companyId && string.Equals(c.LanguageCode, currentLanguage, StringComparison.CurrentCultureIgnoreCase)) > 0 ? currentLanguage : GetDefaultLanguage(portalId);
        }

        public void UpdateStatus(string status, int id)
        {
            var candidateStatus = CandidateStatusService.GetById(id);
            candidateStatus.Status = status;
            CandidateStatusService.Update(candidateStatus);
        }

        /// <summary>
        /// The name match is exact and case-sensitive; if duplicates exist, the first row returned
        /// by GetAll wins.
        /// </summary>
        private BasicSetting GetSettingbyName(string settingName, int portalId)
        {

            return GenericService<BasicSetting>.GetAll().FirstOrDefault(c => c.SettingName == settingName && c.PortalId == portalId);
        }
    }
}
