/*
 * Renders the module's job-listing slideshow. On the first request LoadData reads the portal's
 * rotator settings, which the Edit control saves. It picks the listings and writes their markup as
 * literal controls into a placeholder. PreRender registers the slider script. ModuleActions adds a
 * Settings entry that opens the Edit control.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DotNetNuke.Common;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Modules.Actions;
using DotNetNuke.Entities.Tabs;
using DotNetNuke.Security;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Services.Localization;
using DotNetNuke.Web.Client.ClientResourceManagement;
using AlteLor.Modules.DorraTia.Components.Services;
using AlteLor.Modules.DorraTia.Helper;

namespace AlteLor.Modules.DorraTia
{
    /// <summary>
    /// The View class displays the content
    /// 
    /// Typically your view control would be used to display content or functionality in your module.
    /// 
    /// View may be the only control you have in your project depending on the complexity of your module
    /// 
    /// Because the control inherits from DorraTiaModuleBase you have access to any custom properties
    /// defined there, as well as properties from DNN's PortalModuleBase.
    /// </summary>
    public class View : DorraTiaModuleBase, IActionable
    {
        /// <summary>
        /// RotatorPlaceHolder receives the slider markup, and MessagePlaceHolder receives the
        /// missing-settings error.
        /// </summary>
        protected PlaceHolder RotatorPlaceHolder;
        protected PlaceHolder MessagePlaceHolder;

        /// <summary>
        /// Slide delay in milliseconds, taken from RotatorDelay with a default of 5000. Only
        /// LoadData sets it, so it stays 0 on postbacks or when LoadData returns early.
        /// </summary>
        public int Delay { get; private set; }

        #region Event handlers
        /// <summary>
        /// Occurs after the control has been loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // LoadData runs only on the first request. Nothing here rebuilds the added
                // literals on a postback.
                if (!IsPostBack)
                {
                    LoadData();
                }
            }
            catch (Exception exc) //Module failed to load
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }

        }

        /// <summary>
        /// Occurs before the control is displayed the user 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_PreRender(object sender, EventArgs e)
        {
            // The script path is ControlPath with "/Controls" removed, plus the script name. For
            // example, "/DesktopModules/DorraTia/Controls/" becomes
            // "/DesktopModules/DorraTia/Js/sss.min.js".
            ClientResourceManager.RegisterScript(Page, ControlPath.Replace("/Controls", "") + "Js/sss.min.js");
        }
        #endregion

        #region Methods
        /// <summary>
        /// Here the data used to build the slideshow are created.
        /// </summary>
        private void LoadData()
        {

            // The current culture name, such as "en-US", is the language key. It falls back to the
            // portal default when no listing title uses it.
            var languageCode = System.Globalization.CultureInfo.CurrentCulture.Name;
            var selectedTabForResult = SettingService.GetValue("RotatorJobListingViewTab", PortalId);
            var delay = SettingService.GetValue("RotatorDelay", PortalId);
            var numOfItems = SettingService.GetValue("NumberOfRotatorItems", PortalId);
            var rotatorSelectionMethod = SettingService.GetValue("RotatorSelectionMethod", PortalId);
            var linkText = SettingService.GetValue("RotatorLinkText", PortalId);

            // Without a target tab no links can be built, so an error message is shown and no
            // slider markup is added.
            if (string.IsNullOrEmpty(selectedTabForResult))
            {
                MessageHelper.ShowErrorMessage(MessagePlaceHolder, Localization.GetString("ErrorMissingSettings.Text", LocalResourceFile));
                return;
            }

            // Settings are stored as strings, and empty means default: a 5000 ms delay, 2 items,
            // and random mode "R". Convert.ToInt32 throws on non-numeric text, and Page_Load hands
            // that exception to the module load handler.
            Delay = !string.IsNullOrEmpty(delay) ? Convert.ToInt32(delay) : 5000;
            var myNumOfItems = !string.IsNullOrEmpty(numOfItems) ? Convert.ToInt32(numOfItems) : 2;
            rotatorSelectionMethod = !string.IsNullOrEmpty(rotatorSelectionMethod) ? rotatorSelectionMethod : "R";
            var myLinkText = !string.IsNullOrEmpty(linkText) ? linkText : Localization.GetString("lblLinkTextSample.Text", LocalResourceFile);


            // check if language is available for listing, if not set language to default
            if (!ListingTitleService.LanguageAvailable(languageCode))
            {
                // GetDefaultLanguage returns an empty string when the portal has no
                // DefaultLanguage setting.
                languageCode = SettingService.GetDefaultLanguage(PortalId);
            }

            var random = new Random();
            // Mode "S" keeps only listings flagged UseInRotator, newest Created first. Any other
            // value takes all qualifying listings in random order, sorted on a fresh random key
            // per element. Both modes require IsActive, this portal, and either no expiration date
            // or one on or after today, then take myNumOfItems; a value of 2 gives at most two
            // slides. GetAll fills the titles, info, areas and categories of every listing before
            // the filter runs.
            var items = rotatorSelectionMethod == "S" ?
                JobListingService.GetAll(languageCode)
                    .Where(c => 
                        c.UseInRotator 
                        && c.IsActive 
                        && c.PortalId == PortalId 
                        && (c.ExpirationDate == null 
                        || c.ExpirationDate != null && (DateTime.Today <= c.ExpirationDate))).OrderByDescending(c => c.Created).Take(myNumOfItems).ToList()
                :
                JobListingService.GetAll(languageCode)
                    .Where(c => c.IsActive && c.PortalId == PortalId && (c.ExpirationDate == null || c.ExpirationDate != null && (DateTime.Today <= c.ExpirationDate))).OrderBy(c => random.Next()).Take(myNumOfItems).ToList();


            var portalSecurity = new PortalSecurity();
            // The link text is encoded once and reused for every slide.
            var encodedLinkText = HttpUtility.HtmlEncode(myLinkText);

            // The outer slider div opens here and closes after the loop, so an empty items list
            // still produces an empty slider.
            var openingDiv = new LiteralControl("<div class='slider'>");
            RotatorPlaceHolder.Controls.Add(openingDiv);


            foreach (var item in items)
            {
                // Each link is the result tab's URL plus a fragment route: tab 57 and listing id g
                // give "…#/listing/g". Convert.ToInt32 throws if the stored tab value is not
                // numeric.
                var itemLink = Globals.NavigateURL(Convert.ToInt32(selectedTabForResult)) + "#/listing/" + item.Id;

                var div = new LiteralControl("<div>");
                RotatorPlaceHolder.Controls.Add(div);

                var title = new LiteralControl("<h1 class='RotatorPosition'>" + HttpUtility.HtmlEncode(item.Title) + "</h1>");
                RotatorPlaceHolder.Controls.Add(title);
                
                // Info text goes through PortalSecurity.InputFilter with NoScripting rather than
                // HtmlEncode, so it can keep its markup without scripts. Title, area and category
                // are HTML-encoded instead, and a null Info becomes an empty string first.
                var info = new LiteralControl("<div class='RotatorInfo'>" + portalSecurity.InputFilter(item.Info ?? "", PortalSecurity.FilterFlag.NoScripting) + "</div>");
                RotatorPlaceHolder.Controls.Add(info);

                var area = new LiteralControl("<div class='RotatorAdditional'>" + Localization.GetString("lblArea.Text", LocalResourceFile) + " " + HttpUtility.HtmlEncode(item.Area) + "</div>");
                RotatorPlaceHolder.Controls.Add(area);

                var category = new LiteralControl("<div class='RotatorAdditional'>" + Localization.GetString("lblJobCategory.Text", LocalResourceFile) + " " + HttpUtility.HtmlEncode(item.Category) + "</div>");
                RotatorPlaceHolder.Controls.Add(category);

                // HtmlAttributeEncode escapes the URL for the single-quoted href attribute.
                var link = new LiteralControl("<div class='RotatorLink'><a href='" + HttpUtility.HtmlAttributeEncode(itemLink) + "'>" + encodedLinkText + "</a></div>");
                RotatorPlaceHolder.Controls.Add(link);

                var divClose = new LiteralControl("</div>");
                RotatorPlaceHolder.Controls.Add(divClose);
            }

            var closingDiv = new LiteralControl("</div>");
            RotatorPlaceHolder.Controls.Add(closingDiv);
        }

        #endregion

        #region Optional Interfaces
        /// <summary>
        /// Defines items for the modules actions
        /// </summary>
        public ModuleActionCollection ModuleActions
        {
            get
            {
                // A single action: a Settings link to the Edit control that requires edit access
                // and is shown in the same window.
                var actions = new ModuleActionCollection
			    {
                   {
                       GetNextActionID(), 
                       Localization.GetString("Settings", LocalResourceFile), 
                       "", 
                       "", 
                       "", 
                       EditUrl("Edit"), 
                       false, 
                       SecurityAccessLevel.Edit, 
                       true, 
                       false
                   }
			    };
                
                return actions;
            }
        }
        #endregion

    }
}
