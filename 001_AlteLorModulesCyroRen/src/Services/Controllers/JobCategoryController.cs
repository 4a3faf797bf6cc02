/*
 * Serves job categories for a company over the DNN Web API, delegating lookups, bulk creation and
 * single updates to the injected category service. Read actions return the service result as the
 * response body. The two write actions deserialize loose JSON into JobCategoryDto, call the
 * service, and report success as a boolean inside a 200 response instead of an error status.
 * Listing by language needs View permission, every other action needs Edit, and all actions check
 * the anti-forgery token.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using DotNetNuke.Common;
using DotNetNuke.Framework;
using DotNetNuke.Security;
using DotNetNuke.Web.Api;
using AlteLor.Modules.CyroRen.Components.Services;
using AlteLor.Modules.CyroRen.TransferObjects;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AlteLor.Modules.CyroRen.Services.Controllers
{
    [SupportedModules("CyroRen")]
    public class JobCategoryController : DnnApiController
    {
        #region Private Properties

        /// <summary>
        /// Assigned once in the constructor and shared by all actions.
        /// </summary>
        private readonly IJobCategoryService _jobCategoryService;

        #endregion

        #region Constructor

        public JobCategoryController(IJobCategoryService jobCategoryService)
        {
            Requires.NotNull(jobCategoryService);
            _jobCategoryService = jobCategoryService;
        }

        /// <summary>
        /// Used when no service is injected; it takes ServiceLocator's default JobCategoryService.
        /// </summary>
        public JobCategoryController()
            : this(ServiceLocator<IJobCategoryService, JobCategoryService>.Instance)
        {
        }

        #endregion

        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.View)]
        [ValidateAntiForgeryToken]
        [HttpGet]
        public HttpResponseMessage GetCategories(Guid companyId, string languageCode)
        {
            // Passes the language code on to the service, whereas GetList passes only the company
            // id.
            var categories = _jobCategoryService.GetCategories(companyId, languageCode);

            return Request.CreateResponse(categories);
        }

        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        [ValidateAntiForgeryToken]
        [HttpGet]
        public HttpResponseMessage GetList(Guid companyId)
        {
            var categories = _jobCategoryService.GetAll(companyId);
            return Request.CreateResponse(categories);
        }

        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        [ValidateAntiForgeryToken]
        [HttpGet]
        public HttpResponseMessage GetJobCategory(Guid id)
        {
            var category = _jobCategoryService.GetById(id);
            return Request.CreateResponse(category);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage PutDatas(Guid companyId, object[] jobCategories)
        {
            bool success;

            var jsonSerializerSettings = new JsonSerializerSettings();
            var dataType = typeof(JobCategoryDto);
            var jobCategoryList = new List<JobCategoryDto>();

            try
            {
                // Every element is deserialized before Create runs, so one unparsable item aborts
                // the whole batch and nothing reaches the service.
                foreach (var category in jobCategories)
                {
                    var jobCategory = JsonConvert.DeserializeObject(category.ToString(), dataType, jsonSerializerSettings);
                    jobCategoryList.Add((JobCategoryDto)jobCategory);
                }
                _jobCategoryService.Create(companyId, jobCategoryList);
                success = true;
            }
            catch (Exception)
            {
                // Any exception, from parsing or from the service, is swallowed; the client sees
                // HTTP 200 with false and no error detail.
                success = false;
            }

            return Request.CreateResponse(HttpStatusCode.OK, success);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage PutData(Guid companyId, object jobCategory)
        {
            bool success;

            try
            {
                var jsonSerializerSettings = new JsonSerializerSettings();
                var dataType = typeof(JobCategoryDto);
                // Parsing sits inside the try, so bad JSON yields false rather than an exception
                // response.
                var jobCategoryObject = JsonConvert.DeserializeObject(jobCategory.ToString(), dataType, jsonSerializerSettings);
                _jobCategoryService.Update(companyId, (JobCategoryDto) jobCategoryObject);
                success = true;
            }
            catch (Exception)
            {
                success = false;
            }

            return Request.CreateResponse(HttpStatusCode.OK, success);
        }
    }
}
