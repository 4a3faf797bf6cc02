// Stand-in for DNN's TabController and TabInfo: the portal's pages are the site setting "Tabs"
// ("1:Home;2:Jobs;3:Map"), each page's URL is its Default.aspx link on the stand-in site.
using System.Collections.Generic;
using System.Linq;
using DotNetNuke.Common;
using DotNetNuke.Hosting;

namespace DotNetNuke.Entities.Tabs
{
    public class TabInfo
    {
        public int TabID { get; set; }
        public string TabName { get; set; }
        /// <summary>
        /// Never indented here, unlike DNN.
        /// </summary>
        public string IndentedTabName => TabName;
        public string FullUrl => Globals.NavigateURL(TabID);
    }

    public class TabController
    {
        public static TabController Instance { get; } = new TabController();

        internal static IEnumerable<KeyValuePair<int, string>> Tabs() => Site.ListSetting("Tabs", "1:Home;2:Jobs;3:Map");

        /// <summary>
        /// portalId and the hidden, deleted and URL flags are ignored here; DNN honours them.
        /// </summary>
        public static List<TabInfo> GetPortalTabs(int portalId, int excludeTabId, bool includeNoneSpecified, bool includeHidden, bool includeDeleted, bool includeURL)
        {
            var tabs = new List<TabInfo>();
            if (includeNoneSpecified) tabs.Add(new TabInfo { TabID = -1, TabName = "<None Specified>" });
            tabs.AddRange(Tabs().Where(t => t.Key != excludeTabId).Select(t => new TabInfo { TabID = t.Key, TabName = t.Value }));
            return tabs;
        }

        public TabInfo GetTab(int tabId, int portalId)
        {
            return Tabs().Where(t => t.Key == tabId).Select(t => new TabInfo { TabID = t.Key, TabName = t.Value }).FirstOrDefault();
        }
    }
}
