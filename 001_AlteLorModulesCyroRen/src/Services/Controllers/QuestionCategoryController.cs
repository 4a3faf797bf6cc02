/*
 * Web API endpoints that list, fetch, save and delete question categories through an
 * IQuestionCategoryService. Every action needs Edit access and an anti-forgery token, the GETs
 * included. Listing is scoped by a company Guid, while fetching and deleting use the category's
 * own Guid. PutData rebuilds the posted body as a QuestionCategoryDto before passing it to Save
 * together with the company id.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using DotNetNuke.Common;
using DotNetNuke.Web.Api;
using AlteLor.Modules.CyroRen.Components.Services;
using Newtonsoft.Json;

using AlteLor.Modules.CyroRen.TransferObjects;

namespace AlteLor.Modules.CyroRen.Services.Controllers
{
    [SupportedModules("CyroRen")]
    public class QuestionCategoryController : DnnApiController
    {
        private readonly IQuestionCategoryService _questionCategoryService;
        public QuestionCategoryController(IQuestionCategoryService questionCategoryService)
        {
            // Throws on a null service, so the actions below can use the field unchecked.
            Requires.NotNull(questionCategoryService);

            _questionCategoryService = questionCategoryService;
        }
        public QuestionCategoryController() : 
            this(DotNetNuke.Framework.ServiceLocator<IQuestionCategoryService, QuestionCategoryService>.Instance)
        { }

        [HttpGet]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.Edit)]
        public HttpResponseMessage GetList(Guid companyId)
        {
            IEnumerable<QuestionCategoryDto> questionCategories = _questionCategoryService.GetQuestionCategories(companyId);
            return Request.CreateResponse(questionCategories);
        }

        [HttpGet]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.Edit)]
        public HttpResponseMessage GetQuestionCategory(Guid id)
        {
            QuestionCategoryDto questionCategory = _questionCategoryService.GetById(id);
            return Request.CreateResponse(questionCategory);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.Edit)]
        public HttpResponseMessage PutData(Guid companyId, object questionCategory)
        {
            var settings = new JsonSerializerSettings();
            Type questionCategoryType = typeof(QuestionCategoryDto);

            // The body arrives as an untyped object. ToString turns it back into JSON text, which
            // is then deserialized as a QuestionCategoryDto with default settings. An empty body
            // leaves the parameter null, and ToString then throws.
            object data = JsonConvert.DeserializeObject(questionCategory.ToString(), questionCategoryType, settings);
            // The cast matches the target type given to DeserializeObject. A JSON null body
            // reaches Save as null.
            var questionCategoryId =_questionCategoryService.Save(companyId, (QuestionCategoryDto) data);
            // Whatever Save returns becomes the response body.
            return Request.CreateResponse(questionCategoryId);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.Edit)]
        public HttpResponseMessage Delete(Guid id)
        {
            // Status 200 is sent whether or not the delete happened, so the client must read the
            // boolean body to tell.
            bool deleted = _questionCategoryService.Delete(id);

            return Request.CreateResponse(HttpStatusCode.OK, deleted);
        }
    }
}
