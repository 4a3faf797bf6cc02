/*
 * Fills WebForms drop-down lists for the settings page with portal tabs, companies, areas and map
 * configurations. Apart from FillTabs, which data-binds, each method appends items without
 * clearing, so calling one twice lists its entries twice.
 */
using System.Web.UI.WebControls;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Entities.Tabs;
using AlteLor.Modules.AlviFen.Components.Services;

namespace AlteLor.Modules.AlviFen.Helper
{
    public class ControlHelper
    {
        public static void FillTabs(DropDownList dropDownList, int currentTabId)
        {
            // Uses the current portal from PortalSettings rather than a parameter.
            dropDownList.DataSource = TabController.GetPortalTabs(PortalSettings.Current.PortalId, currentTabId, true,
                true, false, true);

            dropDownList.DataValueField = "TabID";

            dropDownList.DataTextField = "IndentedTabName";

            dropDownList.DataBind();
        }

        public static void FillCompanies(DropDownList dropDownList, int portalId)
        {
            var companyList = CompanyService.GetAll(portalId);

            foreach (var company in companyList)
            {
                // The value is the company Guid as text, which Edit later turns back into a Guid
                // with Guid.Parse.
                dropDownList.Items.Add(new ListItem(company.CompanyName, company.Id.ToString()));
            }
        }

        public static void FillAreas(DropDownList dropDownList, System.Guid companyId, string languageCode)
        {
            var areaList = AreaService.GetAll(companyId, languageCode);

            foreach (var area in areaList)
            {
                // Items read as "AreaName (AreaLevelName)" in the order AreaService.GetAll returns
                // them, grouped by level.
                dropDownList.Items.Add(new ListItem(area.AreaName + " (" + area.AreaLevelName + ")", area.AreaId.ToString()));
            }
        }

        public static void FillMapConfigs(DropDownList dropDownList, int portalId, int mapTypeId)
        {
            var mapConfigList = MapConfigService.GetAll(portalId, mapTypeId);

            foreach (var mapConfig in mapConfigList)
            {
                // A configuration with an AreaId shows as "Name [ASSIGNED]", and one without shows
                // as "Name [ - ]".
                dropDownList.Items.Add(new ListItem(mapConfig.Name + " [" + (mapConfig.AreaId.HasValue ? "ASSIGNED" : " - ") + "]" , mapConfig.Id.ToString()));
            }
        }
    }
}
