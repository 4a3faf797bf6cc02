// Stand-in for DNN's PortalModuleBase, ModuleSettingsBase and IActionable: the base of a module's
// user controls. The host's Default.aspx (CDefault) sets ModuleId, TabId and PortalId after loading it.
using System;
using System.IO;
using System.Web.UI;
using DotNetNuke.Common;
using DotNetNuke.Entities.Modules.Actions;

namespace DotNetNuke.Entities.Modules
{
    public class PortalModuleBase : UserControl
    {
        private int _lastActionId;

        public int PortalId { get; set; }

        public int TabId { get; set; } = -1;

        public int ModuleId { get; set; } = -1;

        public string ControlPath => TemplateSourceDirectory + "/";

        /// <summary>e.g. "/DesktopModules/DorraTia/App_LocalResources/View.ascx".</summary>
        public string LocalResourceFile => TemplateSourceDirectory + "/App_LocalResources/" + Path.GetFileName(AppRelativeVirtualPath);

        /// <summary>The module's folder below DesktopModules (host's part: used for the control links).</summary>
        public string ModuleFolder
        {
            get
            {
                var parts = TemplateSourceDirectory.Split('/');
                var i = Array.FindIndex(parts, p => p.Equals("DesktopModules", StringComparison.OrdinalIgnoreCase));
                return i >= 0 && i + 1 < parts.Length ? parts[i + 1] : "";
            }
        }

        public int GetNextActionID() => ++_lastActionId;

        public string EditUrl() => EditUrl("Edit");

        public string EditUrl(string controlKey) => Globals.ModuleUrl(TabId, ModuleId, ModuleFolder, controlKey);
    }

    public class ModuleSettingsBase : PortalModuleBase
    {
    }

    public interface IActionable
    {
        ModuleActionCollection ModuleActions { get; }
    }
}
