/*
 * Settings page for the map. On first load it fills the tab, company, area and state lists,
 * creates the portal's US map configuration if none exists, and shows the saved tab and colour.
 * Submit stores the tab and colour as portal settings and then returns to the module page.
 * LoadControls must run before LoadData because LoadData selects a value in a list that
 * LoadControls fills.
 */
using System;
using System.Text;
using DotNetNuke.Common;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Services.Localization;
using DotNetNuke.UI.Skins.Controls;
using DotNetNuke.Web.Client.ClientResourceManagement;
using AlteLor.Modules.AlviFen.Components.Domain;
using AlteLor.Modules.AlviFen.Components.Services;
using AlteLor.Modules.AlviFen.Helper;

namespace AlteLor.Modules.AlviFen
{
    public partial class Edit : AlviFenModuleBase
    {
        /// <summary>
        /// Set in LoadControls from the portal's default language and then used to pick which areas
        /// are listed.
        /// </summary>
        public string Language = "";

        #region Event Handler

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // On postback the lists keep their view state, so the submit handler reads the
                // user's choices rather than reloaded defaults.
                if (!Page.IsPostBack)
                {
                    LoadControls();
                    LoadData();
                }
            }
            catch (Exception exc)
            {
                // Any error during loading, such as a stored tab id that is no longer in the list,
                // ends up here.
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            // Removing "/Controls" makes the path relative to the module root, e.g.
            // ".../AlviFen/Controls/" becomes ".../AlviFen/" before "content/module.css" is added.
            ClientResourceManager.RegisterStyleSheet(Page, ControlPath.Replace("/Controls", "") + "content/module.css");
            ClientResourceManager.RegisterScript(Page, ControlPath.Replace("/Controls", "") + "js/map-setting.js");
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            // Save runs before the redirect; an exception thrown in Save stops the redirect.
            Save();

            // No that have save our data we simply redirect back to the main page. 
            Response.Redirect(Globals.NavigateURL());
        }

        // Redirect back to the module page
        protected void btnCancel_Click(object sender, EventArgs e)
        {
            // Leaves without saving anything.
            Response.Redirect(Globals.NavigateURL());
        }

        #endregion

        #region Private Methods

        private void LoadControls()
        {
            // Title
            ((DotNetNuke.Framework.CDefault)Page).Title
                = Localization.GetString("lblSettings.Text", LocalResourceFile);

            // Tabs
            ControlHelper.FillTabs(ddlTabsForJobListingView, TabId);

            // Companies
            ControlHelper.FillCompanies(ddlCompanies, PortalId);

            // Init Portal Configuration if not exit
            if (!MapConfigService.Exist(PortalId))
            {
                // The map configuration is created here so that FillMapConfigs and the view page
                // find one for this portal.
                MapConfigService.Init(PortalId, (int) MapType.UsMap);
            }

            // Language
            Language = SettingService.GetDefaultLanguage(PortalId);

            // Areas
            if (ddlCompanies.Items.Count > 0)
            {
                // The guard is needed because SelectedValue is empty when the list has no items,
                // and Guid.Parse would then throw. Areas are loaded for the first company, which
                // is selected by default.
                ControlHelper.FillAreas(ddlAreas, Guid.Parse(ddlCompanies.SelectedValue), Language);
            }

            // States
            ControlHelper.FillMapConfigs(ddlStates, PortalId, (int) MapType.UsMap);

            // Message
            MessageHelper.ShowInfoMessage(MessagePlaceHolder,
                Localization.GetString("AssignmentNote.Text", LocalResourceFile));
        }

        private void LoadData()
        {
            // Tab
            if (SettingService.Exist("MapJobListingViewTab", PortalId))
            {
                // A stored value that is not among the listed tabs makes this assignment throw.
                ddlTabsForJobListingView.SelectedValue = SettingService.GetValue("MapJobListingViewTab", PortalId);
            }

            // Color
            txtColor.Text = SettingService.Exist("AvailableAreaColor", PortalId)
                ? SettingService.GetValue("AvailableAreaColor", PortalId)
                : "#496f11";
        }

        /// <summary>
        /// Only the tab and colour settings are saved; the company, area and state lists are not
        /// stored here.
        /// </summary>
        private void Save()
        {
            // Tab
            SettingService.SetValue("MapJobListingViewTab", ddlTabsForJobListingView.SelectedValue, PortalId);

            // Color
            SettingService.SetValue("AvailableAreaColor", txtColor.Text, PortalId);
        }

        #endregion
    }
}
