/*
 * Manages area levels for a company. A View-level GET returns the levels for one language, and
 * Edit-level actions list, fetch, bulk-create and update them. Each action passes its work to the
 * area level service, and the write actions first parse the posted JSON into AreaLevelDto objects.
 * The write actions catch failures of any kind and turn them into a 200 response that carries
 * false, while the read actions return the service result directly.
 */
using System;
using System.Collections.Generic;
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
    public class AreaLevelController : DnnApiController
    {

        /// <summary>
        /// Set once at construction and shared by all actions; a null value is rejected.
        /// </summary>
        private readonly IAreaLevelService _areaLevelService;

        public AreaLevelController(IAreaLevelService areaLevelService)
        {
            Requires.NotNull(areaLevelService);
            _areaLevelService = areaLevelService;
        }

        /// <summary>
        /// The framework creates the controller through this parameterless constructor; the service
        /// comes from ServiceLocator, with AreaLevelService as the default type.
        /// </summary>
        public AreaLevelController() : this(ServiceLocator<IAreaLevelService, AreaLevelService>.Instance)
        {
        }
    
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.View)]
        [ValidateAntiForgeryToken]
        [HttpGet]
        public HttpResponseMessage GetAreaLevels(Guid companyId, string languageCode)
        {
            // This is the only read open at View level; the remaining reads need Edit.
            var areaLevels = _areaLevelService.GetAreaLevels(companyId, languageCode);
            return Request.CreateResponse(areaLevels);
        }

        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        [ValidateAntiForgeryToken]
        [HttpGet]
        public HttpResponseMessage GetList(Guid companyId)
        {
            var areaLevels = _areaLevelService.GetAll(companyId);
            return Request.CreateResponse(areaLevels);
        }

        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        [ValidateAntiForgeryToken]
        [HttpGet]
        public HttpResponseMessage GetAreaLevel(Guid id)
        {
            var areaLevel = _areaLevelService.GetById(id);
            return Request.CreateResponse(areaLevel);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage PutDatas(Guid companyId, object[] areaLevels)
        {
            bool result;
            var jsonSerializerSettings = new JsonSerializerSettings();
            var type = typeof(AreaLevelDto);
            // The list is filled completely before the service call, so one bad item in the array
            // stops the whole batch before Create runs.
            var areaLevelDtos = new List<AreaLevelDto>();
            try
            {
                foreach (var areaLevel in areaLevels)
                {
                    var data = (AreaLevelDto)JsonConvert.DeserializeObject(areaLevel.ToString(), type, jsonSerializerSettings);
                    areaLevelDtos.Add(data);
                }

                // All parsed levels are created under the company in one service call; reaching
                // the next line means both parsing and creation finished without throwing.
                _areaLevelService.Create(companyId, areaLevelDtos);
                
                result = true;
            }
            catch (Exception)
            {
                // The exception is swallowed here, so the caller sees only false with status 200
                // and no detail.
                result = false;
            }

            return Request.CreateResponse(HttpStatusCode.OK, result);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage PutData(Guid companyId, object areaLevel)
        {
            bool result;
            try
            {
                var jsonSerializerSettings = new JsonSerializerSettings();
                var type = typeof(AreaLevelDto);

                var data = (AreaLevelDto)JsonConvert.DeserializeObject(areaLevel.ToString(), type, jsonSerializerSettings);
                // The company id is passed beside the DTO rather than read from it.
                _areaLevelService.Update(companyId, data);

                result = true;
            }
            catch (Exception)
            {
                result = false;
            }

            return Request.CreateResponse(HttpStatusCode.OK, result);
        }

    }
}
