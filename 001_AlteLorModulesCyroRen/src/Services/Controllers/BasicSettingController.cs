/*
 * Web API endpoints that read and write per-portal settings and the default language, check
 * whether settings exist, and update a status, all through an IBasicSettingService. Each action
 * passes its arguments straight to the service and wraps the result in a response. Reads need View
 * access. Writes are POSTs that need Edit access and an anti-forgery token. The parameterless
 * constructor gets the default BasicSettingService from DNN's ServiceLocator and forwards it to
 * the other constructor.
 */
using System.Net;
using System.Net.Http;
using System.Web.Http;
using DotNetNuke.Common;
using DotNetNuke.Web.Api;
using AlteLor.Modules.CyroRen.Components.Services;
using AlteLor.Modules.CyroRen.TransferObjects;

namespace AlteLor.Modules.CyroRen.Services.Controllers
{
    [SupportedModules("CyroRen")]
    public class BasicSettingController : DnnApiController
    {
        private readonly IBasicSettingService _basicSettingService;
        public BasicSettingController(IBasicSettingService basicSettingService)
        {
            // Rejecting a null service here lets every action use _basicSettingService without
            // checking it.
            Requires.NotNull(basicSettingService);

            _basicSettingService = basicSettingService;
        }

        public BasicSettingController() :
            this(DotNetNuke.Framework.ServiceLocator<IBasicSettingService, BasicSettingService>.Instance)
        { }

        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.View)]
        public HttpResponseMessage GetDefaultLanguage(int portalId)
        {
            string defaultLanguage = _basicSettingService.GetDefaultLanguage(portalId);
            return Request.CreateResponse(defaultLanguage);
        }

        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.View)]
        public HttpResponseMessage GetValue(string settingName, int portalId)
        {
            string settingValue = _basicSettingService.GetValue(settingName, portalId);
            return Request.CreateResponse(settingValue);
        }

        /// <summary>
        /// The name, value and portal id are simple types, so Web API binds them from the query
        /// string, not the body. Success returns status 200 with no body.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.Edit)]
        public HttpResponseMessage SetValue(string settingName, string settingValue, int portalId)
        {
            _basicSettingService.SetValue(settingName, settingValue, portalId);

            return Request.CreateResponse(HttpStatusCode.OK);
        }

        /// <summary>
        /// Changes the status of the record with this id. Unlike the other actions, it takes no
        /// portal id.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.Edit)]
        public HttpResponseMessage UpdateStatus(string status, int id)
        {
            _basicSettingService.UpdateStatus(status, id);

            return Request.CreateResponse(HttpStatusCode.OK);
        }

        /// <summary>
        /// The body is true or false, showing whether the service finds settings for this portal.
        /// </summary>
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.View)]
        public HttpResponseMessage GetSettingExist(int portalId)
        {
            bool isSettingExist = _basicSettingService.Exist(portalId);
            return Request.CreateResponse(isSettingExist);
        }
    }
}
