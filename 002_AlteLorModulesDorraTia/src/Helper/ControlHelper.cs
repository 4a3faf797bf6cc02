using System.Web.UI.WebControls;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Entities.Tabs;
using DotNetNuke.Services.Localization;
using AlteLor.Modules.DorraTia.Localizations;

namespace AlteLor.Modules.DorraTia.Helper
{
    public class ControlHelper
    {
        /// <summary>
        /// Defines the values of avaiable tabs (portal pages) for the drop down list.
        /// </summary>
        /// <param name="dropDownList"></param>
        /// <param name="currentTabId"></param>
        public static void FillTabs(DropDownList dropDownList, int currentTabId)
        {
            dropDownList.DataSource = TabController.GetPortalTabs(PortalSettings.Current.PortalId, currentTabId, true, true, false, true);
            dropDownList.DataValueField = "TabID";
            dropDownList.DataTextField = "IndentedTabName";
            dropDownList.DataBind();
        }

        /// <summary>
        /// Defines the values of the rotator selection methods for the drop down list.
        /// </summary>
        /// <param name="dropDownList"></param>
        public static void FillRotatorSelectionMethod(DropDownList dropDownList)
        {
            dropDownList.Items.Add(new ListItem(Localization.GetString("Selected.Text", AdditionalLocalization.ResourceFile), "S"));
            dropDownList.Items.Add(new ListItem(Localization.GetString("Random.Text", AdditionalLocalization.ResourceFile), "R"));
        }
    }
}
