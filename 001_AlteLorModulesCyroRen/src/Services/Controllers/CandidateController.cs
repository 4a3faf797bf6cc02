/*
 * Handles candidate records for a company. It looks candidates up by id or by email, checks
 * whether one exists, creates and updates them from posted JSON, updates the last activity,
 * exports a candidate list file and deletes candidates. Each action passes its work to the
 * candidate service and returns the result, so the controller keeps no state besides that service.
 * Fetching, checking, creating and updating need View permission, while listing, exporting,
 * activity updates and deletion need Edit. The export turns an UnauthorizedAccessException from
 * the service into a 401 response.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Web.Http;

using DotNetNuke.Common;
using DotNetNuke.Web.Api;
using DotNetNuke.Framework;
using DotNetNuke.Security;

using Newtonsoft.Json;

using AlteLor.Modules.CyroRen.TransferObjects;
using AlteLor.Modules.CyroRen.Components.Services;
using System.Net.Http.Headers;
using System.IO;

namespace AlteLor.Modules.CyroRen.Services.Controllers
{
    [SupportedModules("CyroRen")]
    public class CandidateController : DnnApiController
    {
        /// <summary>
        /// The injected service is used by every action, and the constructor rejects null.
        /// </summary>
        private readonly ICandidateService _candidateService;
        
        public CandidateController(ICandidateService candidateService)
        {
            Requires.NotNull(candidateService);
            _candidateService = candidateService;
        }

        /// <summary>
        /// The framework enters through this constructor; ServiceLocator supplies the service, with
        /// CandidateService as the default type.
        /// </summary>
        public CandidateController() : this(ServiceLocator<ICandidateService, CandidateService>.Instance)
        {
        }

        [HttpGet]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage GetList(Guid companyId, int statusId)
        {
            // statusId passes through unchanged and selects which of the company's candidates the
            // service returns.
            var candidates = _candidateService.GetAll(companyId, statusId);
            return Request.CreateResponse(candidates);
        }

        [HttpGet]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.View)]
        public HttpResponseMessage GetCandidate(Guid id)
        {
            var candidate = _candidateService.GetById(id);
            return Request.CreateResponse(candidate);
        }

        [HttpGet]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.View)]
        public HttpResponseMessage GetCandidateByEmail(Guid companyId, string emailAddress)
        {
            // The email lookup is scoped to the company, so the same address under another company
            // is a separate lookup.
            var candidate = _candidateService.GetByEmail(companyId, emailAddress);
            return Request.CreateResponse(candidate);
        }

        [HttpGet]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.View)]
        public HttpResponseMessage Exists(Guid companyId, string emailAddress)
        {
            // The response carries the service's Exist answer for the email within the company.
            var result = _candidateService.Exist(companyId, emailAddress);
            return Request.CreateResponse(result);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.View)]
        public HttpResponseMessage PutData(Guid companyId, object candidate)
        {
            var jsonSerializerSettings = new JsonSerializerSettings();
            var type = typeof(CandidateDto);
            var data = (CandidateDto)JsonConvert.DeserializeObject(candidate.ToString(), type, jsonSerializerSettings);
            // Create receives the company id beside the parsed DTO, and its result is returned as
            // is.
            var result = _candidateService.Create(companyId, data);
            return Request.CreateResponse(result);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.View)]
        public HttpResponseMessage PutUpdateData(Guid candidateId, object candidate)
        {
            var jsonSerializerSettings = new JsonSerializerSettings();
            var type = typeof(CandidateDto);
            var data = (CandidateDto)JsonConvert.DeserializeObject(candidate.ToString(), type, jsonSerializerSettings);

            // ensure the correct Id is set
            data.Id = candidateId;

            // Update receives only the DTO, so the id has to travel inside it; any Id in the
            // posted JSON is replaced by candidateId first.
            var result = _candidateService.Update(data);
            return Request.CreateResponse(result);
        }

        [HttpGet]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage UpdateLastActivity(Guid id)
        {
            // The call returns nothing, so once it finishes the response always reports true with
            // 200; an exception from the service is not caught.
            _candidateService.UpdateLastActivity(id);
            return Request.CreateResponse(HttpStatusCode.OK, true);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage GetCandidateListFile(Guid companyId, int statusId)
        {
            try
            {
                // The service returns the file as a byte array, which is wrapped in a
                // MemoryStream; the second StreamContent argument is the buffer size, here set to
                // the file length.
                var fileBytes = _candidateService.GetCandidateListFile(companyId, statusId);
                return new HttpResponseMessage(HttpStatusCode.OK)
                {
                    Content = new StreamContent(new MemoryStream(fileBytes), fileBytes.Length)
                };
            }
            catch (UnauthorizedAccessException ex)
            {
                // Only UnauthorizedAccessException is turned into a 401 with a fixed message that
                // includes the exception; other exceptions pass through unchanged.
                throw new HttpResponseException(Request.CreateErrorResponse(HttpStatusCode.Unauthorized, "You are not allowed to execute this method", ex));
            }
        
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage Delete(Guid id)
        {
            var result = _candidateService.Delete(id);
            // The delete result is returned with an explicit 200 status.
            return Request.CreateResponse(HttpStatusCode.OK, result);
        }
    }
}
