/*
 * Reads and writes per-portal named string settings as BasicSetting rows through the inherited
 * static GenericService members; every lookup scans GetAll for a row matching name and portal and
 * takes the first hit.
 */
using System.Linq;
using AlteLor.Modules.AlviFen.Components.Domain;

namespace  AlteLor.Modules.AlviFen.Components.Services 
{
    public class SettingService : GenericService<BasicSetting>
    {
        public static string GetValue(string settingName, int portalId)
        {
            var setting = GetSettingbyName(settingName, portalId);
            // A missing setting reads as an empty string, the same as a stored empty value; use
            // Exist to tell them apart.
            return setting == null ? "" : setting.SettingValue;
        }

        public static void SetValue(string settingName, string settingValue, int portalId)
        {
            // Chooses the write: a found row is changed and passed to Update, otherwise a new
            // BasicSetting goes to Create.
            bool exist = true;
            var setting = GetSettingbyName(settingName, portalId);
            if (setting == null)
            {
                setting = new BasicSetting();
                exist = false;
            }
            setting.PortalId = portalId;
            setting.SettingName = settingName;
            // A null value is stored as an empty string.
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

        public static bool Exist(string settingName, int portalId)
        {
            return GetSettingbyName(settingName, portalId) != null;
        }

        public static bool Exist(int portalId)
        {
            // True when the portal has any setting at all, whatever its name.
            return GetAll().Any(c => c.PortalId == portalId);
        }

        public static string GetDefaultLanguage(int portalId)
        {
            var setting = GetSettingbyName("DefaultLanguage", portalId);
            return setting == null ? "" : setting.SettingValue;
        }

        private static BasicSetting GetSettingbyName(string settingName, int portalId)
        {
            // String == compares ordinally and case-sensitively; if names repeat, the first row
            // returned by GetAll wins.
            return GetAll().FirstOrDefault(c => c.SettingName == settingName && c.PortalId == portalId);
        }
    }
}
