/*
 * Lets module editors check and store the module's license through DotNetNuke Web API. Status can
 * be checked for a domain alone or for a key and domain pair. The portal's default alias is
 * exposed so a client knows which domain to check. The store action hands a key to
 * ILicenseService, which writes a license file.
 */
using System;
using System.Net.Http;
using System.Web.Http;

using DotNetNuke.Framework;
using DotNetNuke.Security;
using DotNetNuke.Web.Api;
using AlteLor.Modules.CyroRen.Components.Services;
using AlteLor.Modules.CyroRen.TransferObjects;

namespace AlteLor.Modules.CyroRen.Services.Controllers
{
    [SupportedModules("CyroRen")]
    public class LicenseController : DnnApiController
    {
        #region Private Members

        private readonly ILicenseService _licenseService;

        #endregion

        #region Constructors

        public LicenseController(ILicenseService licenseService)
        {
            if (licenseService == null)
            {
                throw new ArgumentNullException("licenseService");
            }
            this._licenseService = licenseService;
        }

        /// <summary>
        /// Default constructor: takes LicenseService from DotNetNuke's ServiceLocator.
        /// </summary>
        public LicenseController() :
            this(ServiceLocator<ILicenseService, LicenseService>.Instance)
        { }

        #endregion

        #region Exposed Service Methods

        [HttpGet]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage GetLicenseStatus(string domain)
        {
            LicenseDto license = this._licenseService.GetLicenseStatus(domain);
            return this.Request.CreateResponse<LicenseDto>(license);
        }

        [HttpGet]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage GetLicenseStatusByKey(string licenseKey, string domain)
        {
            // Calls the GetLicenseStatus overload that takes a license key as well as the domain.
            LicenseDto license = this._licenseService.GetLicenseStatus(licenseKey, domain);
            return this.Request.CreateResponse<LicenseDto>(license);
        }
        
        [HttpGet]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage GetDefaultPortalAlias()
        {
            // The portal settings come from PortalController's current-portal settings, obtained
            // through the ServiceLocator, and not from the controller's PortalSettings property.
            // Only the default alias is returned.
            var portalSettings = ServiceLocator<DotNetNuke.Entities.Portals.IPortalController, DotNetNuke.Entities.Portals.PortalController>.Instance.GetCurrentPortalSettings();
            return this.Request.CreateResponse<string>(portalSettings.DefaultPortalAlias);
        }
        
        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage PutData(string key)
        {
            // The file is written under the fixed module name CyroRen. The response is true once
            // the call returns, and failures reach the caller only as exceptions.
            this._licenseService.CreateLicenseFile("CyroRen", key);
            return this.Request.CreateResponse(System.Net.HttpStatusCode.OK, true);
        }

        #endregion
    }
}
