/*
 * Exposes per-company settings over the DNN Web API: each action takes a company id and passes
 * straight through to the injected settings service, then wraps the result or a 200 status in an
 * HTTP response. Reads need View permission on the module, while writes need Edit permission and
 * an anti-forgery token.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using DotNetNuke.Common;
using DotNetNuke.Framework;
using DotNetNuke.Security;
using DotNetNuke.Web.Api;
using AlteLor.Modules.CyroRen.Components.Services;
using Newtonsoft.Json;

namespace AlteLor.Modules.CyroRen.Services.Controllers
{
    [SupportedModules("CyroRen")]
    public class CompanySettingController : DnnApiController
    {
        #region Private Properties

        /// <summary>
        /// Set once in the constructor and shared by every action, so it is never null after
        /// construction.
        /// </summary>
        private readonly ICompanySettingService _companySettingService;

        #endregion

        #region Constructor

        public CompanySettingController(ICompanySettingService companySettingService)
        {
            // Requires.NotNull throws for a null service, so the actions need no null checks of
            // their own.
            Requires.NotNull(companySettingService);
            _companySettingService = companySettingService;
        }

        /// <summary>
        /// Used when the framework creates the controller without injection; it takes the service
        /// from ServiceLocator's default instance.
        /// </summary>
        public CompanySettingController()
            : this(ServiceLocator<ICompanySettingService, CompanySettingService>.Instance)
        {
        }

        #endregion

        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.View)]
        public HttpResponseMessage GetValue(string settingName, Guid companyId)
        {
            var settingValue = _companySettingService.GetValue(settingName, companyId);

            // The stored value goes back as the response body with the default status.
            return Request.CreateResponse(settingValue);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage SetValue(string settingName, string settingValue, Guid companyId)
        {
            _companySettingService.SetValue(settingName, settingValue, companyId);

            return Request.CreateResponse(HttpStatusCode.OK);
        }

        [HttpGet]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.View)]
        public HttpResponseMessage GetAllSettings(Guid companyId)
        {
            var settingValues = _companySettingService.GetAll(companyId);

            return Request.CreateResponse(settingValues);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage SetAll(Guid companyId, string settings)
        {
            //Converting JSON string into dictionary object
            var settingsDictionaryObject = JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, string>>(settings);

            // The settings string must be a JSON object mapping string names to string values,
            // such as {"Theme":"Dark"}; malformed JSON makes JsonConvert throw before the service
            // is called.
            _companySettingService.SetAll(companyId, settingsDictionaryObject);

            return Request.CreateResponse(HttpStatusCode.OK);
        }
    }
}
