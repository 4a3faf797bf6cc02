// Stand-in for DNN's DotNetNuke.Common.Globals: the site's folder and the links of the stand-in site
// ("/Default.aspx?tabid=2" for a page, "&mid=5&module=DorraTia[&ctl=Edit]" for a module control on it).
using System.Linq;
using System.Web;
using DotNetNuke.Entities.Tabs;
using DotNetNuke.Hosting;

namespace DotNetNuke.Common
{
    public class Globals
    {
        public static string ApplicationMapPath => Site.Root;

        /// <summary>The current page's URL, with the module shown on it (without its control key).</summary>
        public static string NavigateURL()
        {
            var query = HttpContext.Current?.Request.QueryString;
            int tabId, moduleId;
            if (query == null || !int.TryParse(query["tabid"], out tabId)) tabId = TabController.Tabs().First().Key;
            var module = query?["module"];
            return string.IsNullOrEmpty(module) || !int.TryParse(query["mid"], out moduleId)
                ? NavigateURL(tabId)
                : ModuleUrl(tabId, moduleId, module, null);
        }

        public static string NavigateURL(int tabId)
        {
            return (HttpRuntime.AppDomainAppVirtualPath ?? "/").TrimEnd('/') + "/Default.aspx?tabid=" + tabId;
        }

        /// <summary>Host's part: the link of a module control (controlKey null or empty: its View).</summary>
        public static string ModuleUrl(int tabId, int moduleId, string moduleFolder, string controlKey)
        {
            return NavigateURL(tabId) + "&mid=" + moduleId + "&module=" + HttpUtility.UrlEncode(moduleFolder)
                + (string.IsNullOrEmpty(controlKey) ? "" : "&ctl=" + HttpUtility.UrlEncode(controlKey));
        }
    }
}
