// Stand-in for DNN's localization: reads the .resx files below the site's folder, the neutral file
// first and then the file of the asked locale (Name.de-DE.resx) over it.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DotNetNuke.ComponentModel;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Hosting;

namespace DotNetNuke.Services.Localization
{
    public interface ILocalizationProvider
    {
        Dictionary<string, string> GetCompiledResourceFile(PortalSettings portalSettings, string resourceFile, string locale);
    }

    public class LocalizationProvider : ComponentBase<ILocalizationProvider, LocalizationProvider>, ILocalizationProvider
    {
        public Dictionary<string, string> GetCompiledResourceFile(PortalSettings portalSettings, string resourceFile, string locale)
        {
            var path = Path.Combine(Site.Root, resourceFile.TrimStart('~').TrimStart('/'));
            var values = new Dictionary<string, string>();
            // Only the neutral file and the exact-locale file are read. DNN's provider also layers
            // in the fallback language and the host and portal override files.
            foreach (var file in new[] { path, Path.ChangeExtension(path, locale + ".resx") }.Where(File.Exists))
            {
                foreach (var data in XDocument.Load(file).Root.Elements("data"))
                {
                    values[(string)data.Attribute("name")] = (string)data.Element("value");
                }
            }

            return values;
        }
    }

    public class Localization
    {
        public static string GetString(string key, string resourceFileRoot)
        {
            if (!key.Contains(".")) key += ".Text";
            if (!resourceFileRoot.EndsWith(".resx"))
            {
                if (!resourceFileRoot.EndsWith(".ascx") && !resourceFileRoot.EndsWith(".aspx")) resourceFileRoot += ".ascx";
                resourceFileRoot += ".resx";
            }

            string value;
            LocalizationProvider.Instance.GetCompiledResourceFile(PortalSettings.Current, resourceFileRoot, CultureInfo.CurrentUICulture.Name)
                .TryGetValue(key, out value);
            return value;
        }
    }
}
