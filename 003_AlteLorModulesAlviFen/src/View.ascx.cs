/*
 * Shows the map on the public page. On first load it checks that a map configuration and a
 * job-listing tab exist; if either is missing it hides the map and shows an error. Otherwise it
 * writes a startup script that sets the hover text, link, colour and enabled flag for each map
 * result. The emitted code expects a global map_config object with an entry for each MapId to
 * exist already, and it never creates one.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Modules.Actions;
using DotNetNuke.Entities.Tabs;
using DotNetNuke.Framework;
using DotNetNuke.Security;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Services.Localization;
using DotNetNuke.Web.Client.ClientResourceManagement;
using AlteLor.Modules.AlviFen.Components.Domain;
using AlteLor.Modules.AlviFen.Components.Services;
using AlteLor.Modules.AlviFen.Helper;

namespace AlteLor.Modules.AlviFen
{
    public partial class View : AlviFenModuleBase, IActionable
    {
        #region Event Handler

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // The map script is only registered on the first request, not on postbacks.
                if (!IsPostBack)
                {
                    LoadData();
                }
            }
            catch (Exception exc)
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }

        // Resource
        protected void Page_PreRender(object sender, EventArgs e)
        {
            ClientResourceManager.RegisterStyleSheet(Page, ControlPath.Replace("/Controls", "") + "content/map-style.css");
            ClientResourceManager.RegisterScript(Page, ControlPath.Replace("/Controls", "") + "js/map-config.js");
            ClientResourceManager.RegisterScript(Page, ControlPath.Replace("/Controls", "") + "js/map-interact.js");
            ClientResourceManager.RegisterScript(Page, ControlPath.Replace("/Controls", "") + "js/pin-config.js");
            ClientResourceManager.RegisterScript(Page, ControlPath.Replace("/Controls", "") + "js/map-update.js");
        }

        #endregion

        #region Module Binding

        private void LoadData()
        {
            if (!MapConfigService.Exist(PortalId) || !SettingService.Exist("MapJobListingViewTab", PortalId))
            {
                // The map element is hidden, so no script is written for a portal that is not
                // configured.
                mapArea.Visible = false;
                
                MessageHelper.ShowErrorMessage(MessagePlaceHolder,
                    Localization.GetString("ErrorMissingSettings.Text", LocalResourceFile));

                return;
            }
            
            var tabId = SettingService.GetValue("MapJobListingViewTab", PortalId);

            // The link target is the full URL of the saved tab followed by "#/filter/1/", and each
            // item's AreaId is added to it below. A non-numeric tab setting makes Convert.ToInt32
            // throw, which the catch in Page_Load handles.
            var jobSearchPageUrl = TabController.Instance.GetTab(Convert.ToInt32(tabId), PortalId).FullUrl + "#/filter/1/";

            // Used as each enabled area's colour on the map.
            var color = SettingService.GetValue("AvailableAreaColor", PortalId);

            var mapConfigList = MapConfigService.GetAll(PortalId, (int) MapType.UsMap);

            var result = MapConfigService.GetMapResults(PortalId, mapConfigList);

            var sb =new StringBuilder();

            sb.Append("<script>");
            
            foreach (var item in result)
            {
                // The name is HTML-encoded for the hover markup and then JavaScript-encoded so it
                // fits safely inside the single-quoted string.
                sb.Append("map_config['" + item.MapId + "'].hover = '<b>" + HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(item.Name)) + "</b><br><br>Found " +item.ListingCount + " listing(s)!';");
                sb.Append("map_config['" + item.MapId + "'].url = '" + HttpUtility.JavaScriptStringEncode(jobSearchPageUrl + item.AreaId) + "';");
                sb.Append("map_config['" + item.MapId + "'].target = 'same_window';");
                sb.Append("map_config['" + item.MapId + "'].upColor = '" + HttpUtility.JavaScriptStringEncode(color) + "';");
                sb.Append("map_config['" + item.MapId + "'].enable = true;");
            }

            sb.Append("</script>");
            
            // The script is registered under this control's type and a fixed key, so it is emitted
            // at most once per page.
            Page.ClientScript.RegisterStartupScript(GetType(), "MapAssignScript", sb.ToString());

        }

        #endregion

        #region Properties

        // Module Actions Implementation
        public ModuleActionCollection ModuleActions
        {
            get
            {
                // Adds one "Settings" action that opens the default edit control, visible only to
                // users with edit rights, in the same window.
                var actions = new ModuleActionCollection();
                actions.Add(GetNextActionID(), Localization.GetString("Settings", LocalResourceFile), "", "", "",
                    EditUrl(), false, SecurityAccessLevel.Edit, true, false);

                return actions;
            }
        }

        #endregion
    }
}
