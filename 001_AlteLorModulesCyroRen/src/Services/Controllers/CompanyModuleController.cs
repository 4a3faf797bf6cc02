/*
 * Links module instances to companies so each module can be tied to one company's data. Anonymous
 * callers may only ask which company a module id points to. Reading a link record needs View
 * access, saving or removing a link needs Edit access, and all actions require an anti-forgery
 * token.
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
    public class CompanyModuleController : DnnApiController
    {
        private readonly ICompanyModuleService _companyModuleService;
        /// <summary>
        /// Requires.NotNull throws for a null service, so every action can rely on the field being
        /// set.
        /// </summary>
        public CompanyModuleController(ICompanyModuleService companyModuleService)
        {
            Requires.NotNull(companyModuleService);
            _companyModuleService = companyModuleService;
        }

        /// <summary>
        /// Without arguments the default ServiceLocator instance is used.
        /// </summary>
        public CompanyModuleController()
            : this(ServiceLocator<ICompanyModuleService, CompanyModuleService>.Instance)
        {
        }

        [HttpGet]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.View)]
        [ValidateAntiForgeryToken]
        public HttpResponseMessage GetCompanyModule(Guid id)
        {
            var companyModule = _companyModuleService.GetById(id);
            return Request.CreateResponse(companyModule);
        }

        [HttpGet]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.Anonymous)]
        [ValidateAntiForgeryToken]
        public HttpResponseMessage GetCompanyId(int moduleId)
        {
            // Answers with whatever company id the service returns for the module, with a 200
            // status.
            var companyId = _companyModuleService.GetCompanyId(moduleId);
            return Request.CreateResponse(HttpStatusCode.OK, companyId);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.Edit)]
        public HttpResponseMessage PutData(int moduleId, Guid companyId)
        {
            // The service's result for storing the moduleId and companyId pair is returned with a
            // 200 status.
            var result = _companyModuleService.Save(moduleId, companyId);
            return Request.CreateResponse(HttpStatusCode.OK, result);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.Edit)]
        public HttpResponseMessage Delete(int moduleId, Guid companyId)
        {
            // Both the module id and the company id are passed to the service, so a call names the
            // exact link to remove.
            var result = _companyModuleService.Delete(moduleId, companyId);
            return Request.CreateResponse(HttpStatusCode.OK, result);
        }
    }
}
