using DotNetNuke.Entities.Modules;
using AlteLor.Modules.DorraTia.Components.Domain;
using System.Linq;

namespace AlteLor.Modules.DorraTia.Components.Services
{
    public class SettingService : GenericService<BasicSetting>
    {
        /// <summary>
        /// Get the value for a setting.
        /// </summary>
        /// <param name="settingName"></param>
        /// <returns></returns>
        public static string GetValue(string settingName, int portalId)
        {
            var setting = GetSettingbyName(settingName, portalId);
            return setting == null ? "" : setting.SettingValue;
        }

        /// <summary>
        /// Set the value for a setting.
        /// </summary>
        /// <param name="settingName"></param>
        /// <param name="settingValue"></param>
        public static void SetValue(string settingName, string settingValue, int portalId)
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
            setting.SettingValue = settingValue ?? "";

            if (exist)
            {
                Update(setting);
            }
            else
            {
                Create(setting);
            }
        }

        /// <summary>
        /// Indicate that a value for the setting exist.
        /// </summary>
        /// <param name="settingName"></param>
        /// <returns></returns>
        public static bool Exist(string settingName, int portalId)
        {
            return GetSettingbyName(settingName, portalId) != null;
        }

        /// <summary>
        /// Indicate that a setting record exist in the database for this portalId.
        /// </summary>
        /// <param name="portalId"></param>
        /// <returns></returns>
        public static bool Exist(int portalId)
        {
            return GetAll().Any(c => c.PortalId == portalId);
        }

   

        /// <summary>
        /// Get the default language for a job listing
        /// </summary>
        /// <param name="portalId"></param>
        /// <returns></returns>
        public static string GetDefaultLanguage(int portalId)
        {
            var setting = GetSettingbyName("DefaultLanguage", portalId);
            return setting == null ? "" : setting.SettingValue;
        }

        /// <summary>
        /// Get a certain setting value by name
        /// </summary>
        /// <param name="settingName"></param>
        /// <param name="portalId"></param>
        /// <returns></returns>
        private static BasicSetting GetSettingbyName(string settingName, int portalId)
        {
            return GetAll().FirstOrDefault(c => c.SettingName == settingName && c.PortalId == portalId);
        }
    }
}
