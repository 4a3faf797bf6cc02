/*
 * Serves candidate-listing records for the module through a service that is resolved once per
 * controller. Reads need View access, anonymous callers may create a record from posted JSON, and
 * status changes and deletes need Edit access. Every action, the GET actions included, requires a
 * valid anti-forgery token.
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
    public class CandidateListingController : DnnApiController
    {
        private readonly ICandidateListingService _candidateListingService;
        /// <summary>
        /// Requires.NotNull throws if the service is null, so the actions never test the field.
        /// </summary>
        public CandidateListingController(ICandidateListingService candidateListingService)
        {
            Requires.NotNull(candidateListingService);
            _candidateListingService = candidateListingService;
        }

        /// <summary>
        /// Falls back to the default ServiceLocator instance when no service is passed in.
        /// </summary>
        public CandidateListingController()
            : this(ServiceLocator<ICandidateListingService, CandidateListingService>.Instance)
        {
        }

        [HttpGet]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.View)]
        [ValidateAntiForgeryToken]
        public HttpResponseMessage GetList(Guid candidateId)
        {
            // Returns whatever the service holds for that candidate, serialized as the response
            // body.
            var data = _candidateListingService.GetAll(candidateId);
            return Request.CreateResponse(data);
        }

        [HttpGet]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.View)]
        [ValidateAntiForgeryToken]
        public HttpResponseMessage GetCandidateListing(Guid id)
        {
            var result = _candidateListingService.GetById(id);
            return Request.CreateResponse(result);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.Anonymous)]
        public HttpResponseMessage PutData(Guid candidateId, object candidateListing)
        {
            var settings = new Newtonsoft.Json.JsonSerializerSettings { };
            var dtoType = typeof(CandidateListingDto);
            // The posted value's text form is parsed as JSON into a CandidateListingDto using
            // default settings before the service creates the record for the candidate.
            var data = JsonConvert.DeserializeObject(candidateListing.ToString(), dtoType, settings);
            var result = _candidateListingService.Create(candidateId, (CandidateListingDto)data);
            return Request.CreateResponse(result);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.Edit)]
        public HttpResponseMessage PutUpdateData(Guid candidateId, Guid listingId, int statusId)
        {

            // The pair of candidate and listing ids selects the record whose status is set to
            // statusId.
            _candidateListingService.UpdateStatus(candidateId, listingId, statusId);
            // Answers true whenever UpdateStatus returns without throwing, since no service result
            // is read.
            return Request.CreateResponse(HttpStatusCode.OK, true);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.Edit)]
        public HttpResponseMessage Delete(Guid id)
        {
            var result = _candidateListingService.Delete(id);
            // The service's result is passed back unchanged with a 200 status.
            return Request.CreateResponse(HttpStatusCode.OK, result);
        }
    }
}
