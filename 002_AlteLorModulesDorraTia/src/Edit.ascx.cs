using System;
using System.Web;
using System.Web.UI.WebControls;
using DotNetNuke.Common;
using DotNetNuke.Entities.Tabs;
using DotNetNuke.Framework;
using DotNetNuke.Security;
using DotNetNuke.Services.Exceptions;
using System.Web.UI;
using DotNetNuke.Services.Localization;
using DotNetNuke.UI.UserControls;
using AlteLor.Modules.DorraTia.Components.Services;
using AlteLor.Modules.DorraTia.Helper;

namespace AlteLor.Modules.DorraTia
{
    /// <summary>
    /// This the edit control for the AlteLor Dnn Module Template. This control handles the 
    /// setting the module configuration
    /// </summary>
    public class Edit : DorraTiaModuleBase
    {
        protected LabelControl lblDelay;
        protected TextBox txtDelay;
        protected LabelControl lblNumberOfItems;
        protected TextBox txtNumberOfItems;
        protected LabelControl lblRotatorItems;
        protected DropDownList ddlRotatorItems;
        protected LabelControl lblLinkText;
        protected TextBox txtLinkText;
        protected LabelControl lblJobListingViewTab;
        protected DropDownList ddlTabsForJobListingView;
        protected LinkButton btnSubmit;
        protected LinkButton btnCancel;

        #region Event Handlers

        /// <summary>
        /// Occurs after the control has been loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!IsPostBack)
                {
                    LoadControls();
                    LoadData();
                }
            }
            catch (Exception exc)
            {

                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }

        /// <summary>
        /// Handle the submit button. The data will be stored and the user 
        /// will be transfter to the update page.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            Save();
            Response.Redirect(Globals.NavigateURL());
        }

        /// <summary>
        /// Handle the cancel button. The user
        /// will be transfer to the update page without doing anything.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnCancel_Click(object sender, EventArgs e)
        {
            Response.Redirect(Globals.NavigateURL());
        }
        #endregion

        #region Methods

        /// <summary>
        /// Load data into the page controls (Dropdown def)
        /// </summary>
        private void LoadControls()
        {
            ((CDefault)Page).Title = Localization.GetString("lblSettings.Text", LocalResourceFile);
            ControlHelper.FillRotatorSelectionMethod(ddlRotatorItems);
            ControlHelper.FillTabs(ddlTabsForJobListingView, TabId);
        }

        /// <summary>
        /// Load information from the database into the controls.
        /// </summary>
        private void LoadData()
        {
            if (SettingService.Exist("RotatorSelectionMethod", PortalId))
            {
                ddlRotatorItems.SelectedValue = SettingService.GetValue("RotatorSelectionMethod", PortalId);
            }

            if (SettingService.Exist("RotatorJobListingViewTab", PortalId))
            {
                ddlTabsForJobListingView.SelectedValue = SettingService.GetValue("RotatorJobListingViewTab", PortalId);
            }
            
            if (SettingService.Exist("RotatorDelay", PortalId))
            {
                txtDelay.Text = SettingService.GetValue("RotatorDelay", PortalId);
            }
            
            if (SettingService.Exist("NumberOfRotatorItems", PortalId))
            {
                txtNumberOfItems.Text = SettingService.GetValue("NumberOfRotatorItems", PortalId);
            }

            if (SettingService.Exist("RotatorLinkText", PortalId))
            {
                txtLinkText.Text = SettingService.GetValue("RotatorLinkText", PortalId);
            }

            if (string.IsNullOrEmpty(txtDelay.Text))
            {
                txtDelay.Text = "5000";
            }

            if (string.IsNullOrEmpty(txtNumberOfItems.Text))
            {
                txtNumberOfItems.Text = "2";
            }

            if (string.IsNullOrEmpty(txtLinkText.Text))
            {
                txtLinkText.Text = Localization.GetString("lblLinkTextSample.Text", LocalResourceFile);
            }
        }

        /// <summary>
        /// Save information in the database.
        /// </summary>
        private void Save()
        {
            SettingService.SetValue("RotatorSelectionMethod", ddlRotatorItems.SelectedValue, PortalId);
            SettingService.SetValue("RotatorJobListingViewTab", ddlTabsForJobListingView.SelectedValue, PortalId);
            SettingService.SetValue("RotatorDelay", !string.IsNullOrEmpty(txtDelay.Text) ? txtDelay.Text : "5000", PortalId);
            SettingService.SetValue("NumberOfRotatorItems", !string.IsNullOrEmpty(txtNumberOfItems.Text) ? txtNumberOfItems.Text : "2", PortalId);
            SettingService.SetValue("RotatorLinkText", txtLinkText.Text, PortalId);
        }
        #endregion

    }
}
