// Stand-in for DNN's DotNetNuke.Framework.CDefault, the page class of the host's Default.aspx.
// "?tabid=2&mid=5&module=DorraTia&ctl=Edit" loads ~/DesktopModules/DorraTia/Edit.ascx (no ctl: View.ascx),
// sets its ModuleId, TabId and PortalId and shows it with its module actions; without a module the page
// lists the site's pages and links to the module controls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DotNetNuke.Common;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Modules.Actions;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Entities.Tabs;

namespace DotNetNuke.Framework
{
    public class CDefault : Page
    {
        protected PlaceHolder NavPane;
        protected PlaceHolder ContentPane;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            var tabs = TabController.GetPortalTabs(PortalSettings.Current.PortalId, -2, false, false, false, true);
            int tabId, moduleId;
            if (!int.TryParse(Request.QueryString["tabid"], out tabId)) tabId = tabs.First().TabID;
            Title = tabs.Where(t => t.TabID == tabId).Select(t => t.TabName).FirstOrDefault() ?? "Page " + tabId;
            NavPane.Controls.Add(new LiteralControl("<ul class=\"nav\">" + string.Concat(tabs.Select(t =>
                "<li><a href=\"" + HttpUtility.HtmlAttributeEncode(t.FullUrl) + "\">" + HttpUtility.HtmlEncode(t.TabName) + "</a></li>")) + "</ul>"));

            var module = Request.QueryString["module"];
            var ctl = Request.QueryString["ctl"];
            if (string.IsNullOrEmpty(module))
            {
                ListModuleControls(tabId);
                return;
            }

            var path = "~/DesktopModules/" + module + "/" + (string.IsNullOrEmpty(ctl) ? "View" : ctl) + ".ascx";
            if (!Regex.IsMatch(module + (ctl ?? ""), @"^[\w.-]+$") || module.Contains("..") || !File.Exists(Server.MapPath(path)))
            {
                Response.StatusCode = 404;
                ContentPane.Controls.Add(new LiteralControl("<p>No module control " + HttpUtility.HtmlEncode(path) + ".</p>"));
                return;
            }

            // Without mid, a module's id is its folder's place plus one, as the module list links
            // give it; DNN reads module ids from its database.
            if (!int.TryParse(Request.QueryString["mid"], out moduleId)) moduleId = ModuleFolders().IndexOf(module) + 1;
            var control = LoadControl(path);
            control.ID = "ctr" + moduleId;
            var moduleControl = control as PortalModuleBase;
            if (moduleControl != null)
            {
                moduleControl.PortalId = PortalSettings.Current.PortalId;
                moduleControl.TabId = tabId;
                moduleControl.ModuleId = moduleId;
            }

            ContentPane.Controls.Add(control);
            var actionable = control as IActionable;
            if (actionable == null) return;
            // Only the Visible flag filters actions here; DNN also checks each action's Secure
            // level against the user's permissions.
            var links = actionable.ModuleActions.Cast<ModuleAction>().Where(a => a.Visible)
                .Select(a => "<li><a href=\"" + HttpUtility.HtmlAttributeEncode(a.Url) + "\"" + (a.NewWindow ? " target=\"_blank\"" : "") + ">"
                    + HttpUtility.HtmlEncode(a.Title) + "</a></li>");
            ContentPane.Controls.AddAt(0, new LiteralControl("<ul class=\"actions\">" + string.Concat(links) + "</ul>"));
        }

        /// <summary>Module folders (below DesktopModules) in a stable order: a module's id is its place + 1.</summary>
        private List<string> ModuleFolders()
        {
            var folder = Server.MapPath("~/DesktopModules");
            return !Directory.Exists(folder) ? new List<string>()
                : Directory.GetDirectories(folder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToList();
        }

        private void ListModuleControls(int tabId)
        {
            var html = "<ul class=\"modules\">";
            var modules = ModuleFolders();
            foreach (var module in modules)
            {
                var controls = Directory.GetFiles(Path.Combine(Server.MapPath("~/DesktopModules"), module), "*.ascx")
                    .Select(Path.GetFileNameWithoutExtension).OrderBy(n => n == "View" ? "" : n, StringComparer.Ordinal);
                foreach (var ctl in controls)
                {
                    var url = Globals.ModuleUrl(tabId, modules.IndexOf(module) + 1, module, ctl == "View" ? null : ctl);
                    html += "<li><a href=\"" + HttpUtility.HtmlAttributeEncode(url) + "\">" + HttpUtility.HtmlEncode(module + " / " + ctl) + "</a></li>";
                }
            }

            ContentPane.Controls.Add(new LiteralControl(html + "</ul>"));
        }
    }
}
