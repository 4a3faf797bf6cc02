// Stand-in for DNN's DotNetNuke.Services.Exceptions.Exceptions: a module that failed to load shows the
// error in its place, and the error goes to the trace and the server's console.
using System;
using System.Diagnostics;
using System.Web;
using System.Web.UI;
using DotNetNuke.Entities.Modules;

namespace DotNetNuke.Services.Exceptions
{
    public class Exceptions
    {
        public static void ProcessModuleLoadException(PortalModuleBase objPortalModuleBase, Exception exc)
        {
            Trace.TraceError(exc.ToString());
            Console.Error.WriteLine("Module load error in " + objPortalModuleBase.AppRelativeVirtualPath + ": " + exc);
            var message = new LiteralControl("<div class=\"dnnFormMessage dnnFormError\">Error: "
                + HttpUtility.HtmlEncode(objPortalModuleBase.ModuleFolder) + " is currently unavailable. "
                + HttpUtility.HtmlEncode(exc.Message) + "</div>");
            try
            {
                objPortalModuleBase.Controls.Add(message);
            }
            catch (HttpException) when (objPortalModuleBase.Page != null && objPortalModuleBase.Parent != null)
            {
                // the control's markup holds code blocks: show the message right after it
                var parent = objPortalModuleBase.Parent;
                objPortalModuleBase.Page.PreRenderComplete += (s, e) => parent.Controls.AddAt(parent.Controls.IndexOf(objPortalModuleBase) + 1, message);
            }
        }
    }
}
