/*
 * Manages a company's languages over DotNetNuke Web API. Every action requires module edit
 * permission and an anti-forgery token. Each action passes its request to ILanguageService. The
 * save action parses its untyped body into LanguageDto and returns the id the service gives back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Web.Http;

using DotNetNuke.Framework;
using DotNetNuke.Security;
using DotNetNuke.Web.Api;
using AlteLor.Modules.CyroRen.Components.Services;
using AlteLor.Modules.CyroRen.TransferObjects;

using Newtonsoft.Json;

namespace AlteLor.Modules.CyroRen.Services.Controllers
{
    [SupportedModules("CyroRen")]
    public class LanguageController : DnnApiController
    {
        #region Private Members

        /// <summary>
        /// Set once in the constructor. The parameterless constructor supplies LanguageService from
        /// DotNetNuke's ServiceLocator.
        /// </summary>
        private readonly ILanguageService _languageService;

        #endregion

        #region Constructors

        public LanguageController(ILanguageService languageService)
        {
            if (languageService == null)
            {
                throw new ArgumentNullException("languageService");
            }
            this._languageService = languageService;
        }

        public LanguageController() :
            this(ServiceLocator<ILanguageService, LanguageService>.Instance)
        { }

        #endregion

        #region Exposed Service Methods

        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        [ValidateAntiForgeryToken]
        [HttpGet]
        public HttpResponseMessage GetList(Guid companyId)
        {
            // Returns every language the service holds for the company.
            IEnumerable<LanguageDto> languages = this._languageService.GetAll(companyId);
            return this.Request.CreateResponse<IEnumerable<LanguageDto>>(languages);
        }

        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        [ValidateAntiForgeryToken]
        [HttpGet]
        public HttpResponseMessage GetJobType(Guid id)
        {
            // Returns the single LanguageDto for the given id.
            var language = this._languageService.GetById(id);
            return this.Request.CreateResponse<LanguageDto>(language);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage PutData(Guid companyId, Object language)
        {
            var settings = new JsonSerializerSettings();
            Type dtoType = typeof(LanguageDto);
            // The body's JSON text is parsed with default settings. Save then returns the
            // language's id, which becomes the response body.
            var data = (LanguageDto)JsonConvert.DeserializeObject(language.ToString(), dtoType, settings);

            Guid id = this._languageService.Save(companyId, data);
            return this.Request.CreateResponse<Guid>(id);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage Delete(Guid id)
        {
            // The result of Delete is returned unchanged with status 200.
            var deleted = this._languageService.Delete(id);
            return this.Request.CreateResponse(HttpStatusCode.OK, deleted);
        }

        #endregion
    }
}
