// Stand-in for DNN's list store: the "Country" list holds the countries .NET knows.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DotNetNuke.Common.Lists
{
    public class ListEntryInfo
    {
        public string Text { get; set; }
    }

    public class ListController
    {
        public IEnumerable<ListEntryInfo> GetListEntryInfoItems(string listName, string parentKey, int portalId)
        {
            // Only Country has entries here; DNN reads any stored list.
            if (listName != "Country") return Enumerable.Empty<ListEntryInfo>();
            return CultureInfo.GetCultures(CultureTypes.SpecificCultures)
                .Select(c => { try { return new RegionInfo(c.Name).EnglishName; } catch { return null; } })
                .Where(n => n != null).Distinct().Select(n => new ListEntryInfo { Text = n });
        }
    }
}
