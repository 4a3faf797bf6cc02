// Stand-in for DNN's LabelControl (controls/LabelControl.ascx): renders a <label for=...> with the text
// "<ResourceKey or ID>.Text" and the help "<...>.Help" as its title, from the module control's LocalResourceFile.
using System.Web;
using System.Web.UI;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Services.Localization;

namespace DotNetNuke.UI.UserControls
{
    public class LabelControl : UserControl
    {
        public string ControlName { get; set; }

        public string ResourceKey { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            var key = string.IsNullOrEmpty(ResourceKey) ? ID : ResourceKey;
            Control module = this;
            while (module != null && !(module is PortalModuleBase)) module = module.Parent;
            var resourceFile = (module as PortalModuleBase)?.LocalResourceFile;
            var text = resourceFile == null ? null : Localization.GetString(key + ".Text", resourceFile);
            var help = resourceFile == null ? null : Localization.GetString(key + ".Help", resourceFile);
            var target = string.IsNullOrEmpty(ControlName) ? null : NamingContainer.FindControl(ControlName);

            writer.Write("<div class=\"dnnLabel\"><label");
            if (target != null) writer.Write(" for=\"" + target.ClientID + "\"");
            // The help goes into a title attribute here, where DNN renders it as a tooltip panel
            // beside a help icon.
            if (!string.IsNullOrEmpty(help)) writer.Write(" title=\"" + HttpUtility.HtmlAttributeEncode(help) + "\"");
            writer.Write(">" + HttpUtility.HtmlEncode(string.IsNullOrEmpty(text) ? key : text) + "</label></div>");
        }
    }
}
