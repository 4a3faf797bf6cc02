// Stand-in for DNN's ClientResourceManager: adds a <script src> / <link rel="stylesheet"> to the page's
// header (or into the form when the page has no header), once per file. A file missing on disk is left out
// with a trace note and does not stop the page.
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Web;
using System.Web.UI;

namespace DotNetNuke.Web.Client.ClientResourceManagement
{
    public class ClientResourceManager
    {
        public static void RegisterScript(Page page, string filePath)
        {
            Register(page, filePath, "<script type=\"text/javascript\" src=\"{0}\"></script>");
        }

        public static void RegisterStyleSheet(Page page, string filePath)
        {
            Register(page, filePath, "<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}\" />");
        }

        private static void Register(Page page, string filePath, string format)
        {
            var registered = page.Items["ClientResources"] as HashSet<string> ?? new HashSet<string>();
            page.Items["ClientResources"] = registered;
            if (!registered.Add(filePath)) return;
            if (!File.Exists(page.Server.MapPath(filePath)))
            {
                Trace.TraceWarning("Client resource not found: " + filePath);
                return;
            }

            var tag = string.Format(format, HttpUtility.HtmlAttributeEncode(page.ResolveUrl(filePath)));
            if (page.Header != null) page.Header.Controls.Add(new LiteralControl(tag));
            else page.ClientScript.RegisterClientScriptBlock(typeof(ClientResourceManager), filePath, tag, false);
        }
    }
}
