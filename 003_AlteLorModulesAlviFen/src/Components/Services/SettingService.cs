using System.Linq;
using AlteLor.Modules.AlviFen.Components.Domain;

namespace  AlteLor.Modules.AlviFen.Components.Services 
{
    public class SettingService : GenericService<BasicSetting>
    {
        public static string GetValue(string settingName, int portalId)
        {
            var obj = GetSettingbyName(settingName, portalId);
            return obj == null ? "" : obj.SettingValue;
        }

        public static void SetValue(string settingName, string settingValue, int portalId)
        {
            bool exist = true;
            var obj = GetSettingbyName(settingName, portalId);
            if (obj == null)
            {
                obj = new BasicSetting();
                exist = false;
            }
            obj.PortalId = portalId;
            obj.SettingName = settingName;
            obj.SettingValue = settingValue ?? "";

            if (exist)
            {
                Update(obj);
            }
            else
            {
                Create(obj);
            }
        }

        public static bool Exist(string settingName, int portalId)
        {
            var obj = GetSettingbyName(settingName, portalId);
            return obj != null;
        }

        public static bool Exist(int portalId)
        {
            var list = GetAll();
            return list.Any(c => c.PortalId == portalId);
        }

        public static string GetDefaultLanguage(int portalId)
        {
            var obj = GetSettingbyName("DefaultLanguage", portalId);
            return obj == null ? "" : obj.SettingValue;
        }

        private static BasicSetting GetSettingbyName(string settingName, int portalId)
        {
            var list = GetAll();
            return list.FirstOrDefault(c => c.SettingName == settingName && c.PortalId == portalId);
        }
    }
}
