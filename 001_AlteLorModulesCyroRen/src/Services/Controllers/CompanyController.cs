/*
 * Serves company data for the module: listing by portal or user, reading one company, and saving
 * or deleting companies. Lookups that anonymous visitors may use return only a company's email
 * address or whether any company exists in a portal. All other reads need View access and all
 * writes need Edit access. Every action requires a valid anti-forgery token, and all of them go
 * through one company service chosen at construction.
 */
using DotNetNuke.Common;
using DotNetNuke.Framework;
using DotNetNuke.Web.Api;
using AlteLor.Modules.CyroRen.Components.Services;
using AlteLor.Modules.CyroRen.TransferObjects;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Web.Http;

namespace AlteLor.Modules.CyroRen.Services.Controllers
{
    [SupportedModules("CyroRen")]
    public class CompanyController : DnnApiController
    {
        private readonly ICompanyService _companyService;
        /// <summary>
        /// Requires.NotNull throws on a null service, so the field is always set once construction
        /// succeeds.
        /// </summary>
        public CompanyController(ICompanyService companyService)
        {
            Requires.NotNull(companyService);
            _companyService = companyService;
        }

        /// <summary>
        /// Uses the default ServiceLocator instance when the controller is created without
        /// arguments.
        /// </summary>
        public CompanyController()
            : this(ServiceLocator<ICompanyService, CompanyService>.Instance)
        {
        }

        [HttpGet]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.View)]
        [ValidateAntiForgeryToken]
        public HttpResponseMessage GetList(int portalId)
        {
            // The portal id comes from the caller's query rather than from the current portal
            // settings.
            var data = _companyService.GetAll(portalId);
            return Request.CreateResponse(data);
        }

        [HttpGet]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.View)]
        [ValidateAntiForgeryToken]
        public HttpResponseMessage GetListByUserId(int userId)
        {
            var data = _companyService.GetAllByUserId(userId);
            return Request.CreateResponse(data);
        }

        [HttpGet]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.View)]
        [ValidateAntiForgeryToken]
        public HttpResponseMessage GetCompany(Guid id)
        {
            var company = _companyService.GetById(id);
            return Request.CreateResponse(company);
        }

        [HttpGet]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.Anonymous)]
        [ValidateAntiForgeryToken]
        public HttpResponseMessage GetCompanyEmailAddress(Guid id)
        {
            // Only the email address is returned, which lets anonymous callers read it without
            // being given the full company record.
            var emailAddress = _companyService.GetEmailAddress(id);
            return Request.CreateResponse(emailAddress);
        }

        [HttpGet]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.Anonymous)]
        [ValidateAntiForgeryToken]
        public HttpResponseMessage GetCompaniesExist(int portalId)
        {
            // Answers with the service's result for the given portal, so a page can tell whether
            // any company has been set up there.
            var exists = _companyService.Exist(portalId);
            return Request.CreateResponse(exists);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.Edit)]
        public HttpResponseMessage PutData(int portalId, object company)
        {
            var settings = new Newtonsoft.Json.JsonSerializerSettings { };
            var dtoType = typeof(CompanyDto);
            // The posted value's text is parsed as JSON into a CompanyDto with default settings
            // and then passed to Save along with the portal id.
            var data = JsonConvert.DeserializeObject(company.ToString(), dtoType, settings);
            var result = _companyService.Save(portalId, (CompanyDto)data);
            return Request.CreateResponse(result);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.Edit)]
        public HttpResponseMessage Delete(Guid id)
        {
            var result = _companyService.Delete(id);
            // The delete result is sent back as the body with a 200 status.
            return Request.CreateResponse(HttpStatusCode.OK, result);
        }
    }
}
