/*
 * Serves question records for the CyroRen module through DNN Web API. Two GET actions read a
 * question list or a single question, and three POST actions save, reorder or delete a question.
 * Each action passes its arguments to the injected question service and wraps the service's return
 * value in the response, so the controller keeps no state beyond that service reference. The write
 * actions first parse the posted body into an ApplicationQuestionDto before they call the service.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Web.Http;

using DotNetNuke.Common;
using DotNetNuke.Security;
using DotNetNuke.Web.Api;
using DotNetNuke.Framework;

using Newtonsoft.Json;

using AlteLor.Modules.CyroRen.TransferObjects;
using AlteLor.Modules.CyroRen.Components.Services;

namespace AlteLor.Modules.CyroRen.Services.Controllers
{
    [SupportedModules("CyroRen")]
    public class ApplicationQuestionController : DnnApiController
    {
        /// <summary>
        /// Set once by a constructor and shared by every action; Requires.NotNull keeps it from
        /// ever being null.
        /// </summary>
        private readonly IApplicationQuestionService _applicationQuestionService;

        public ApplicationQuestionController(IApplicationQuestionService applicationQuestionService)
        {
            Requires.NotNull(applicationQuestionService);
            _applicationQuestionService = applicationQuestionService;
        }

        /// <summary>
        /// The framework uses this constructor when it creates the controller without arguments; it
        /// gets the service from ServiceLocator, whose default implementation type is
        /// ApplicationQuestionService.
        /// </summary>
        public ApplicationQuestionController() : this(ServiceLocator<IApplicationQuestionService, ApplicationQuestionService>.Instance)
        {
        }
        
        [HttpGet]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.View)]
        public HttpResponseMessage GetList(Guid questionGroupId, string languageCode)
        {
            // The list depends on both the group id and the language code, and reads need only
            // View permission, while every POST action below needs Edit.
            var applicationQuestions = _applicationQuestionService.GetApplicationQuestions(questionGroupId, languageCode);
            return Request.CreateResponse(applicationQuestions);
        }

        [HttpGet]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.View)]
        public HttpResponseMessage GetApplicationQuestion(Guid id)
        {
            var applicationQuestion = _applicationQuestionService.GetById(id);
            return Request.CreateResponse(applicationQuestion);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage PutData(Guid companyId, object applicationQuestion)
        {
            var jsonSerializerSettings = new JsonSerializerSettings();
            var type = typeof(ApplicationQuestionDto);
            // The body is bound as an untyped object, so its string form is parsed again into the
            // DTO with default serializer settings; a parse error is not caught and leaves the
            // action.
            var data = (ApplicationQuestionDto)JsonConvert.DeserializeObject(applicationQuestion.ToString(), type, jsonSerializerSettings);
            // The company id travels beside the DTO rather than inside it, and whatever Save
            // returns goes back unchanged in the response body.
            var result = _applicationQuestionService.Save(companyId, data);
            return Request.CreateResponse(result);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage PutMoveData(bool moveUp, object applicationQuestion)
        {
            var jsonSerializerSettings = new JsonSerializerSettings();
            var type = typeof(ApplicationQuestionDto);
            var data = (ApplicationQuestionDto)JsonConvert.DeserializeObject(applicationQuestion.ToString(), type, jsonSerializerSettings);
            // moveUp chooses the direction, and Move receives the whole DTO, so the service
            // decides the new position from the question's own data.
            var result = _applicationQuestionService.Move(moveUp, data);
            return Request.CreateResponse(result);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage Delete(Guid applicationQuestionId)
        {
            var result = _applicationQuestionService.Delete(applicationQuestionId);
            // The delete result is returned in the body with an explicit 200 status.
            return Request.CreateResponse(HttpStatusCode.OK, result);
        }

    }
}
