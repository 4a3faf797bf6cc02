/*
 * Exposes the CyroRen module's job listings over DotNetNuke Web API. Each action takes route or
 * query values, passes them to IJobListingService and wraps the result in an HttpResponseMessage.
 * Editor actions require module edit permission. The public list, detail, file and count actions
 * allow anonymous callers, and every action requires an anti-forgery token. The only state is the
 * two service references set in the constructor; ILicenseService is used only to gate the public
 * list on the portal's license.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
    /// <summary>
    /// SupportedModules limits these actions to requests made in the context of a module named
    /// CyroRen.
    /// </summary>
    [SupportedModules("CyroRen")]
    public class JobListingController : DnnApiController
    {
        #region Private Members

        /// <summary>
        /// Both services are fixed at construction and shared by every action of one controller
        /// instance.
        /// </summary>
        private readonly IJobListingService _jobListingService;
        private readonly ILicenseService _licenseService;

        #endregion

        #region Constructors

        /// <summary>
        /// Injection constructor: null services are rejected here, so the actions need no null
        /// checks of their own.
        /// </summary>
        public JobListingController(IJobListingService jobListingService, 
                                    ILicenseService licenseService)
        {
            if (jobListingService == null)
            {
                throw new ArgumentNullException("jobListingService");
            }

            if (licenseService == null)
            {
                throw new ArgumentNullException("licenseService");
            }

            this._jobListingService = jobListingService;
            this._licenseService = licenseService;
        }
        
        /// <summary>
        /// Parameterless constructor for when Web API creates the controller without injection; it
        /// takes the default implementations from DotNetNuke's ServiceLocator.
        /// </summary>
        public JobListingController() :
            this(ServiceLocator<IJobListingService, JobListingService>.Instance,
                 ServiceLocator<ILicenseService, LicenseService>.Instance)
        { }

        #endregion

        #region Exposed Service Methods

        [HttpGet]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage GetList(Guid companyId)
        {
            // Returns all of the company's listings with no language filter; GetListings below
            // also passes languageCode to the service.
            var jobListings = this._jobListingService.GetAll(companyId);
            return this.Request.CreateResponse<IEnumerable<JobListingDto>>(jobListings);
        }

        [HttpGet]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage GetListings(Guid companyId, string languageCode)
        {
            var jobListings = this._jobListingService.GetAll(companyId, languageCode);
            return this.Request.CreateResponse<IEnumerable<JobListingDto>>(jobListings);
        }

        [HttpGet]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Anonymous)]
        public HttpResponseMessage GetListingsForPublic(Guid companyId, string languageCode, string areas, string jobCategories, string jobTypes)
        {

            // The license is checked against the portal's default alias. An unlicensed portal gets
            // a 200 response whose body is the string NOLIC rather than a list, so clients must
            // check what kind of body came back.
            if (this._licenseService.IsLicensed(this.PortalSettings.DefaultPortalAlias))
            {
                // Each filter arrives in the query string as a JSON array of FilterIdDto. Null or
                // empty text becomes a null filter, so areas="" passes null while areas="[...]"
                // passes a parsed list. Text that is not valid JSON makes JsonConvert throw before
                // the service is called.
                List<FilterIdDto> areaFilters = string.IsNullOrEmpty(areas) ? null : Newtonsoft.Json.JsonConvert.DeserializeObject<List<FilterIdDto>>(areas);
                List<FilterIdDto> categoryFilters = string.IsNullOrEmpty(jobCategories) ? null : Newtonsoft.Json.JsonConvert.DeserializeObject<List<FilterIdDto>>(jobCategories);
                List<FilterIdDto> typeFilters = string.IsNullOrEmpty(jobTypes) ? null : Newtonsoft.Json.JsonConvert.DeserializeObject<List<FilterIdDto>>(jobTypes);

                IEnumerable<JobListingDto> jobListings = this._jobListingService.GetListings(companyId, languageCode, areaFilters, categoryFilters, typeFilters);
                return this.Request.CreateResponse<IEnumerable<JobListingDto>>(jobListings);    
            }
            else
            {
                return this.Request.CreateResponse<string>("NOLIC");
            }
        }

        [HttpGet]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage GetJobListing(Guid id)
        {
            var jobListing = this._jobListingService.GetById(id);
            return this.Request.CreateResponse<JobListingDto>(jobListing);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage PutCopyJobListing(Guid id, Object languages)
        {
            // languages is the untyped request body. Its ToString text is parsed as a JSON array
            // of LanguageDto, and a missing body passes null to Copy.
            List<LanguageDto> languageDtos = languages == null ? null : Newtonsoft.Json.JsonConvert.DeserializeObject<List<LanguageDto>>(languages.ToString());

            this._jobListingService.Copy(id, languageDtos);

            // The response is true whenever Copy returns; any failure reaches the caller only as
            // an exception.
            return this.Request.CreateResponse<bool>(HttpStatusCode.OK, true);
        }

        [HttpGet]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Anonymous)]
        public HttpResponseMessage GetJobListingForPublic(Guid companyId, Guid id, string languageCode)
        {
            var jobListing = this._jobListingService.GetListing(companyId, id, languageCode);
            return this.Request.CreateResponse<JobListingDto>(jobListing);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Anonymous)]
        public HttpResponseMessage GetJobListingFile(Guid id, string languageCode)
        {
            try
            {
                // This action is an anonymous POST that sends back the stored bytes for one
                // listing in one language. The array length is passed as StreamContent's buffer
                // size, so the file is copied in a single buffer. Only UnauthorizedAccessException
                // is mapped, to a 401 error response; any other exception goes to Web API's
                // default handling.
                byte[] content = this._jobListingService.GetJobListingFile(id, languageCode);

                // Send File Back
                return new HttpResponseMessage(HttpStatusCode.OK)
                        {
                            Content = new StreamContent(new MemoryStream(content), content.Length)
                        };
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new HttpResponseException(Request.CreateErrorResponse(HttpStatusCode.Unauthorized,
                    "You are not allowed to execute this method", ex));
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage PutData(int portalId, Guid companyId, Object jobListing)
        {
            // The body's JSON text is parsed into JobListingDto with default serializer settings.
            // The portalId argument then overwrites any PortalId sent in the body before Save.
            var settings = new JsonSerializerSettings();
            Type dtoType = typeof(JobListingDto);
            var data = (JobListingDto)JsonConvert.DeserializeObject(jobListing.ToString(), dtoType, settings);
            data.PortalId = portalId;

            // Save returns the listing's id, which becomes the response body.
            Guid id = this._jobListingService.Save(companyId, data);
            return this.Request.CreateResponse<Guid>(id);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage Delete(Guid id)
        {
            // The result of the service's Delete is returned unchanged with status 200.
            var deleted = this._jobListingService.Delete(id);
            return this.Request.CreateResponse(HttpStatusCode.OK, deleted);
        }

        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.Anonymous)]
        [ValidateAntiForgeryToken]
        [HttpGet]
        public HttpResponseMessage GetCountByAreaId(Guid areaId, Guid companyId, string languageCode)
        {
            // Anonymous count of one company's listings in one area for one language.
            // GetCountByAreaLevelId below does the same for an area level.
            var value = this._jobListingService.CountByAreaId(areaId, companyId, languageCode);

            return this.Request.CreateResponse(value);
        }

        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.Anonymous)]
        [ValidateAntiForgeryToken]
        [HttpGet]
        public HttpResponseMessage GetCountByAreaLevelId(Guid areaLevelId, Guid companyId, string languageCode)
        {
            var value = this._jobListingService.CountByAreaLevelId(areaLevelId, companyId, languageCode);

            return this.Request.CreateResponse(value);
        }

        #endregion
    }
}
