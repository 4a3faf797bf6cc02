/*
 * Exposes Web API actions for the answers to an application question: listing them by question and
 * language, saving one, moving one and deleting one. Each action passes its input to the
 * IApplicationAnswerService held by the controller and wraps the service's result in an HTTP
 * response. The save and move actions first parse a raw JSON body into an ApplicationAnswerDto.
 * Every action requires an anti-forgery token and module authorization: View for reading and Edit
 * for changes.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http;
using DotNetNuke.Common;
using DotNetNuke.Framework;
using DotNetNuke.Security;
using DotNetNuke.Web.Api;
using AlteLor.Modules.CyroRen.Backend.Domain;
using AlteLor.Modules.CyroRen.Components.Services;
using AlteLor.Modules.CyroRen.TransferObjects;
using Newtonsoft.Json;

namespace AlteLor.Modules.CyroRen.Services.Controllers
{
    /// <summary>
    /// Limits the controller to the CyroRen module, so the module authorization on each action is
    /// checked against that module.
    /// </summary>
    [SupportedModules("CyroRen")]
    public class ApplicationAnswerController : DnnApiController
    {
        private readonly IApplicationAnswerService _applicationAnswerService;
        /// <summary>
        /// Takes the service from the caller so it can be replaced; Requires.NotNull throws at
        /// construction when it is null.
        /// </summary>
        public ApplicationAnswerController(IApplicationAnswerService applicationAnswerService)
        {
            Requires.NotNull(applicationAnswerService);

            _applicationAnswerService = applicationAnswerService;
        }

        /// <summary>
        /// Used when no service is supplied; the instance comes from the ServiceLocator, which
        /// falls back to ApplicationAnswerService.
        /// </summary>
        public ApplicationAnswerController() : this(ServiceLocator<IApplicationAnswerService, ApplicationAnswerService>.Instance)
        {
        }

        [HttpGet]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.View)]
        public HttpResponseMessage GetList(Guid applicationQuestionId, string languageCode)
        {
            IEnumerable<ApplicationAnswerDto> list = _applicationAnswerService.GetApplicationAnswers(applicationQuestionId, languageCode);

            return Request.CreateResponse<IEnumerable<ApplicationAnswerDto>>(list);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage PutData(Guid companyId, object applicationAnswer)
        {
            var jsonSettings = new JsonSerializerSettings();

            // The body arrives as an untyped object; its ToString gives the JSON text, which is
            // parsed into the DTO with default serializer settings.
            var data = (ApplicationAnswerDto)JsonConvert.DeserializeObject(applicationAnswer.ToString(), typeof(ApplicationAnswerDto), jsonSettings);

            // The company id is passed with the answer, and the service's return value is sent
            // back as the response body.
            var ret = _applicationAnswerService.Save(companyId, data);

            return Request.CreateResponse(ret);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage PutMoveData(bool moveUp, object applicationAnswer)
        {
            var jsonSettings = new JsonSerializerSettings();

            // Parsed the same way as in PutData; moveUp is passed to Move to choose the direction.
            var data = (ApplicationAnswerDto)JsonConvert.DeserializeObject(applicationAnswer.ToString(), typeof(ApplicationAnswerDto), jsonSettings);

            var ret = _applicationAnswerService.Move(moveUp, data);

            return Request.CreateResponse(ret);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage Delete(Guid applicationAnswerId)
        {
            var deleted = _applicationAnswerService.Delete(applicationAnswerId);

            // Always answers 200, so the caller must read the returned value to know what
            // happened.
            return Request.CreateResponse(HttpStatusCode.OK, deleted);
        }
    }
}
