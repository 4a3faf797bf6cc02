/*
 * Reads, adds and removes communication records for a candidate, and lists them by candidate and
 * listing. Each action passes its work to the candidate communication service and returns the
 * result, and the create action first parses the posted JSON into a CandidateCommunicationDto.
 * Listing, fetching and deleting need Edit permission, while creating needs only View.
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
    public class CandidateCommunictionController : DnnApiController
    {

        /// <summary>
        /// The injected service is shared across actions, and the constructor refuses null.
        /// </summary>
        private readonly ICandidateCommunicationService _candidateCommunicationService;

        public CandidateCommunictionController(ICandidateCommunicationService candidateCommunicationService)
        {
            Requires.NotNull(candidateCommunicationService);
            _candidateCommunicationService = candidateCommunicationService;
        }

        /// <summary>
        /// The framework enters through this constructor, which resolves the service via
        /// ServiceLocator with CandidateCommunicationService as the default type.
        /// </summary>
        public CandidateCommunictionController()
            : this(ServiceLocator<ICandidateCommunicationService, CandidateCommunicationService>.Instance)
        {
        }

        [HttpGet]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage GetList(Guid candidateId, Guid listingId)
        {
            // Both ids pass through unchanged, so any filtering by candidate and listing happens
            // in the service.
            var candidateCommunications = _candidateCommunicationService.GetAll(candidateId, listingId);
            return Request.CreateResponse(candidateCommunications);
        }

        [HttpGet]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage GetCandidateCommunication(Guid id)
        {
            var candidateCommunication = _candidateCommunicationService.GetById(id);
            return Request.CreateResponse(candidateCommunication);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.View)]
        public HttpResponseMessage PutData(Guid candidateId, object candidateCommunication)
        {
            var jsonSerializerSettings = new JsonSerializerSettings();
            var type = typeof(CandidateCommunicationDto);
            // The untyped body is parsed into the DTO; a parsing error is not caught here and
            // leaves the action as an exception.
            var data = (CandidateCommunicationDto)JsonConvert.DeserializeObject(candidateCommunication.ToString(), type, jsonSerializerSettings);
            // The candidate id is given separately from the DTO, and the create result is returned
            // in the response body.
            var result = _candidateCommunicationService.Create(candidateId, data);
            return Request.CreateResponse(result);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage Delete(Guid id)
        {
            var result = _candidateCommunicationService.Delete(id);
            // The delete result is returned with an explicit 200 status.
            return Request.CreateResponse(HttpStatusCode.OK, result);
        }

    }
}
