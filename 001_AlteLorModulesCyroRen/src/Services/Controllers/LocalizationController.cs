/*
 * Serves the module's client-side resource strings and the current culture name to scripts. Both
 * actions read the culture from the current thread, so they follow whatever culture the request
 * runs under. ResxData asks DNN's localization provider to compile ClientResources.resx for that
 * locale.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Web.Http;
using DotNetNuke.ComponentModel;
using DotNetNuke.Services.Localization;
using DotNetNuke.Web.Api;

namespace AlteLor.Modules.CyroRen.Services.Controllers
{
    public class LocalizationController : DnnApiController
    {
        #region "Get Resources"

        /// <summary>
        /// Wrapping the dictionary makes the JSON body an object with a ClientResources property
        /// rather than a bare map of keys to strings.
        /// </summary>
        public class InitData
        {
            public Dictionary<string, string> ClientResources { get; set; }
        }

        [SupportedModules("CyroRen")]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.View)]
        [ValidateAntiForgeryToken]
        [HttpGet]
        public HttpResponseMessage ResxData()
        {
            // The culture name has the form "en-US". The provider uses it to pick the
            // locale-specific resource strings.
            var locale = Thread.CurrentThread.CurrentCulture.Name;
            var resources = ComponentBase<ILocalizationProvider, LocalizationProvider>.Instance.
                GetCompiledResourceFile(PortalSettings,
                 "/DesktopModules/CyroRen/App_LocalResources/ClientResources.resx",
                  locale);

            var data = new InitData { ClientResources = resources };
            return Request.CreateResponse(HttpStatusCode.OK, data);
        }

        [SupportedModules("CyroRen")]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.View)]
        [ValidateAntiForgeryToken]
        [HttpGet]
        public HttpResponseMessage GetCurrentLocale()
        {
            var locale = Thread.CurrentThread.CurrentCulture.Name;
            return Request.CreateResponse(HttpStatusCode.OK, locale);
        }
        #endregion        
    }
}
