/*
 * Serves job types over DotNetNuke Web API by passing each request to IJobTypeService. The reads
 * return transfer objects directly. The two write actions parse untyped JSON bodies into
 * JobTypeDto and catch every exception. They report only a true or false flag, always with status
 * 200.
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
    public class JobTypeController : DnnApiController
    {
        #region Private Members

        /// <summary>
        /// Set once in the constructor and used by every action.
        /// </summary>
        private readonly IJobTypeService _jobTypeService;

        #endregion

        #region Constructors

        public JobTypeController(IJobTypeService jobTypeService)
        {
            if (jobTypeService == null)
            {
                throw new ArgumentNullException("jobTypeService");
            }
            this._jobTypeService = jobTypeService;
        }
        
        /// <summary>
        /// Used when no service is injected; takes JobTypeService from DotNetNuke's ServiceLocator.
        /// </summary>
        public JobTypeController() :
            this(ServiceLocator<IJobTypeService, JobTypeService>.Instance)
        { }

        #endregion

        #region Exposed Service Methods

        /// <summary>
        /// Anonymous read filtered by language. GetList below returns all of the company's types
        /// but needs edit permission.
        /// </summary>
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Anonymous)]
        [ValidateAntiForgeryToken]
        [HttpGet]
        public HttpResponseMessage GetTypes(Guid companyId, string languageCode)
        {
            IEnumerable<JobTypeDto> jobTypes = this._jobTypeService.GetTypes(companyId, languageCode);
            return this.Request.CreateResponse<IEnumerable<JobTypeDto>>(jobTypes);
        }    

        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        [ValidateAntiForgeryToken]
        [HttpGet]
        public HttpResponseMessage GetList(Guid companyId)
        {
            IEnumerable<JobTypeDto> jobTypes = this._jobTypeService.GetAll(companyId);
            return this.Request.CreateResponse<IEnumerable<JobTypeDto>>(jobTypes);
        }

        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        [ValidateAntiForgeryToken]
        [HttpGet]
        public HttpResponseMessage GetJobType(Guid id)
        {
            var jobType = this._jobTypeService.GetById(id);
            return this.Request.CreateResponse<JobTypeDto>(jobType);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage PutDatas(Guid companyId, Object[] jobTypes)
        {
            // success has no initial value, so both the try and the catch must assign it before
            // the response is built.
            bool success;
            var settings = new JsonSerializerSettings();
            Type dtoType = typeof(JobTypeDto);

            try
            {
                List<JobTypeDto> jobTypeDtos = new List<JobTypeDto>();

                // Every element is parsed before Create is called. One element that fails to parse
                // makes the whole batch report false, and Create is never reached.
                foreach (var item in jobTypes)
                {
                    var data = (JobTypeDto)JsonConvert.DeserializeObject(item.ToString(), dtoType, settings);
                    jobTypeDtos.Add(data);
                }

                this._jobTypeService.Create(companyId, jobTypeDtos);
                success = true;
            }
            catch (Exception)
            {
                // Any exception, from parsing or from Create, becomes false. The caller gets no
                // detail, and the status is still 200.
                success = false;
            }

            return this.Request.CreateResponse(HttpStatusCode.OK, success);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage PutData(Guid companyId, Object jobType)
        {
            bool success;
            try
            {
                var settings = new JsonSerializerSettings();
                Type dtoType = typeof(JobTypeDto);
                // Same pattern as PutDatas for a single item: parse, call Update, and turn any
                // exception into false.
                var data = (JobTypeDto)JsonConvert.DeserializeObject(jobType.ToString(), dtoType, settings);

                this._jobTypeService.Update(companyId, data);
                success = true;
            }
            catch (Exception)
            {
                success = false;
            }

            return this.Request.CreateResponse(HttpStatusCode.OK, success);
        }

        #endregion
    }
}
