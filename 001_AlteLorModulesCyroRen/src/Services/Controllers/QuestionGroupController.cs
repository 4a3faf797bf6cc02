/*
 * Web API endpoints for question groups, backed by an IQuestionGroupService. The reads need only
 * View access and take a language code, while save and delete need Edit access. Every action, GETs
 * included, requires an anti-forgery token. Lists are scoped by question category and saves by
 * company. PutData rebuilds the posted body as a QuestionGroupDto from its JSON text before
 * calling Save.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using DotNetNuke.Common;
using DotNetNuke.Web.Api;
using AlteLor.Modules.CyroRen.Components.Services;
using AlteLor.Modules.CyroRen.TransferObjects;
using Newtonsoft.Json;

namespace AlteLor.Modules.CyroRen.Services.Controllers
{
    [SupportedModules("CyroRen")]
    public class QuestionGroupController : DnnApiController
    {
        private readonly IQuestionGroupService _questionGroupService;

        public QuestionGroupController(IQuestionGroupService questionGroupService)
        {
            Requires.NotNull(questionGroupService);

            _questionGroupService = questionGroupService;
        }

        public QuestionGroupController() :
            this(DotNetNuke.Framework.ServiceLocator<IQuestionGroupService, QuestionGroupService>.Instance)
        { }

        [HttpGet]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.View)]
        public HttpResponseMessage GetList(Guid questionCategoryId, string languageCode)
        {
            // The category Guid and language code go to the service unchanged. The controller does
            // no filtering or validation of its own.
            IEnumerable<QuestionGroupDto> questionGroups = _questionGroupService.GetQuestionGroups(questionCategoryId, languageCode);
            return Request.CreateResponse(questionGroups);
        }

        [HttpGet]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.View)]
        public HttpResponseMessage GetQuestionGroup(Guid questionGroupId, string languageCode)
        {
            QuestionGroupDto questionGroup = _questionGroupService.GetQuestionGroupById(questionGroupId, languageCode);
            return Request.CreateResponse(questionGroup);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.Edit)]
        public HttpResponseMessage PutData(Guid companyId, object questionGroup)
        {
            var settings = new JsonSerializerSettings();
            Type questionGroupType = typeof(QuestionGroupDto);

            // ToString on the untyped body gives JSON text, which is parsed with default settings.
            // A missing body leaves the parameter null, and this line then throws.
            object data = JsonConvert.DeserializeObject(questionGroup.ToString(), questionGroupType, settings);
            // The cast matches the target type given to DeserializeObject. Save returns the
            // group's Guid, which is sent back as the body.
            Guid questionGroupId = _questionGroupService.Save(companyId, (QuestionGroupDto)data);
            return Request.CreateResponse(questionGroupId);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.Edit)]
        public HttpResponseMessage Delete(Guid questionGroupId)
        {
            // The response is 200 in both cases, and the boolean body is the only sign of whether
            // the group was deleted.
            bool deleted = _questionGroupService.Delete(questionGroupId);

            return Request.CreateResponse(HttpStatusCode.OK, deleted);
        }
    }
}
