/*
 * Stores per-company settings as name/value string rows through the generic data service. Single
 * values are read or upserted by name. Whole sets are read as a dictionary or written entry by
 * entry through the same upsert. When a company has no stored rows at all, reading the full set
 * falls back to a fixed list of defaults that are built in memory and not saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DotNetNuke.Framework;
using AlteLor.Modules.CyroRen.Backend.Domain;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public class CompanySettingService : ServiceLocator<ICompanySettingService, CompanySettingService>, ICompanySettingService
    {
        #region Methods

        protected override Func<ICompanySettingService> GetFactory()
        {
            return () => new CompanySettingService();
        }

        /// <summary>
        /// A missing setting reads as an empty string, so callers cannot tell it apart from a
        /// stored empty value.
        /// </summary>
        public string GetValue(string settingName, Guid companyId)
        {
            var setting = GetSettingbyName(settingName, companyId);

            if (setting == null)
            {
                return "";
            }

            return setting.SettingValue;
        }

        /// <summary>
        /// Upsert: an existing row for this name and company is updated, otherwise a new row is
        /// created; a null value is stored as an empty string.
        /// </summary>
        public void SetValue(string settingName, string settingValue, Guid companyId)
        {
            bool exist = true;
            var setting = GetSettingbyName(settingName, companyId);

            if (setting == null)
            {
                setting = new CompanySetting();
                exist = false;
            }

            setting.CompanyId = companyId;
            setting.SettingName = settingName;
            setting.SettingValue = settingValue ?? "";

            if (exist)
            {
                GenericService<CompanySetting>.Update(setting);
            }
            else
            {
                GenericService<CompanySetting>.Create(setting);
            }
        }

        /// <summary>
        /// Stored rows win entirely: if even one row exists, the defaults are not merged in, so a
        /// company with only ActivateAreaSearch saved gets a one-entry dictionary. Two stored rows
        /// with the same name make ToDictionary throw.
        /// </summary>
        public Dictionary<string, string> GetAll(Guid companyId)
        {
            var companySettings = GenericService<CompanySetting>.GetAll().Where(c => c.CompanyId == companyId);
            if (!companySettings.Any())
            {
                companySettings = GetInitial(companyId);
            }
            return companySettings.ToDictionary(setting => setting.SettingName, setting => setting.SettingValue);
        }

        /// <summary>
        /// Each entry runs its own lookup and write, so n entries mean n separate scans over all
        /// settings.
        /// </summary>
        public void SetAll(Guid companyId, Dictionary<string, string> settings)
        {
            foreach (var setting in settings)
            {
                SetValue(setting.Key, setting.Value, companyId);
            }
        }

        /// <summary>
        /// Returns false if any delete throws; a company with no rows still returns true.
        /// </summary>
        public bool DeleteAll(Guid companyId)
        {
            try
            {
                var companySettings = GenericService<CompanySetting>.GetAll().Where(c => c.CompanyId == companyId);

                foreach (var companySetting in companySettings)
                {
                    GenericService<CompanySetting>.Delete(companySetting);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #region Private

        /// <summary>
        /// Names are compared with string equality, so matching is case-sensitive, and the first
        /// match is used if duplicates exist.
        /// </summary>
        CompanySetting GetSettingbyName(string settingName, Guid companyId)
        {
            return GenericService<CompanySetting>.GetAll().FirstOrDefault(c => c.SettingName == settingName && c.CompanyId == companyId);
        }

        /// <summary>
        /// Twelve flags, each defaulting to False. ToList materializes them, so enumerating the
        /// result repeatedly yields the same objects.
        /// </summary>
        private IEnumerable<CompanySetting> GetInitial(Guid companyId)
        {
            return (new[] {
                "ActivateAreaSearch",
                "ActivateJobCategorySearch",
                "ActivateJobTypeSearch",
                "ShowAreaInListings",
                "ShowJobCategoryInListings",
                "ShowJobTypeInListings",
                "ShowPublishedDate",
                "ShowSocialMediaLinks",
                "ShowPrintListing",
                "ShowRecommendListing",
                "AllowFileUpload",
                "SaveCandidatesInDatabase"
            }).Select(settingName => new CompanySetting
            {
                CompanyId = companyId,
                SettingName = settingName,
                SettingValue = "False"
            }).ToList();
        }

        #endregion

        #endregion
    }
}
