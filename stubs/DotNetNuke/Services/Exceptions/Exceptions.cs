// Stand-in for DNN's DotNetNuke.Services.Exceptions.Exceptions: a module that failed to load shows the
// error in its place, and the error goes to the server's console.
using System;
using System.Web;
using System.Web.UI;
using DotNetNuke.Entities.Modules;

namespace DotNetNuke.Services.Exceptions
{
    public class Exceptions
    {
        public static void ProcessModuleLoadException(PortalModuleBase objPortalModuleBase, Exception exc)
        {
            Console.Error.WriteLine("Module load error in " + objPortalModuleBase.AppRelativeVirtualPath + ": " + exc);
            var message = new LiteralControl("<div class=\"dnnFormMessage dnnFormError\">Error: "
                + HttpUtility.HtmlEncode(objPortalModuleBase.ModuleFolder) + " is currently unavailable. "
                + HttpUtility.HtmlEncode(exc.Message) + "</div>");
            var control = objPortalModuleBase;
            if (control.Page == null || control.Parent == null)
            {
                control.Controls.Add(message);
                return;
            }

            // right after the control: its own markup may hold code blocks, which render only the parsed controls
            control.Page.PreRenderComplete += (s, e) => control.Parent.Controls.AddAt(control.Parent.Controls.IndexOf(control) + 1, message);
        }
    }
}
