/*
 * Serves area records to CyroRen clients. The View-level GET actions return areas for a company in
 * one language, optionally narrowed to one area level id or a numeric level. The Edit-level
 * actions list, fetch and write areas for administration. The write actions parse raw JSON into
 * AreaDto objects and pass them to the area service together with the owning area level id. Unlike
 * the read actions, the two writes catch every exception and still answer 200 OK with a boolean,
 * so callers must check that flag rather than the HTTP status.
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
    public class AreaController : DnnApiController
    {
        /// <summary>
        /// The injected service is reused by every action, and the constructor rejects a null
        /// value.
        /// </summary>
        private readonly IAreaService _areaService;

        public AreaController(IAreaService areaService)
        {
            Requires.NotNull(areaService);
            _areaService = areaService;
        }

        /// <summary>
        /// The framework builds the controller through this constructor, which resolves the service
        /// through ServiceLocator with AreaService as the default type.
        /// </summary>
        public AreaController() : this(ServiceLocator<IAreaService, AreaService>.Instance)
        {
        }

        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.View)]
        [ValidateAntiForgeryToken]
        [HttpGet]
        public HttpResponseMessage GetAreasByAreaLevelId(Guid companyId, Guid areaLevelId, string languageCode)
        {
            // Both the company and the area level narrow the result, and the language code selects
            // the language of the returned data.
            var areas = _areaService.GetAreasByAreaLevelId(companyId, areaLevelId, languageCode);
            return Request.CreateResponse(areas);
        }

        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.View)]
        [ValidateAntiForgeryToken]
        [HttpGet]
        public HttpResponseMessage GetAreas(Guid companyId, string languageCode)
        {
            var areas = _areaService.GetAreas(companyId, languageCode);
            return Request.CreateResponse(areas);
        }

        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.View)]
        [ValidateAntiForgeryToken]
        [HttpGet]
        public HttpResponseMessage GetParentAreas(Guid companyId, string languageCode, int levelId)
        {
            // GetParentAreas and GetAreas call the same service method; the extra levelId selects
            // the overload that takes a level.
            var areas = _areaService.GetAreas(companyId, languageCode, levelId);
            return Request.CreateResponse(areas);
        }

        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        [ValidateAntiForgeryToken]
        [HttpGet]
        public HttpResponseMessage GetList(Guid areaLevelId)
        {
            // Unlike the language-filtered reads above, this list and the single fetch below need
            // Edit permission.
            var areas = _areaService.GetAll(areaLevelId);
            return Request.CreateResponse(areas);
        }

        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        [ValidateAntiForgeryToken]
        [HttpGet]
        public HttpResponseMessage GetArea(Guid id)
        {
            var area = _areaService.GetById(id);
            return Request.CreateResponse(area);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage PutDatas(Guid areaLevelId, object[] areas)
        {
            bool result;
            var jsonSerializerSettings = new JsonSerializerSettings();
            var type = typeof(AreaDto);
            // Every item is parsed before the service is called, so if any one item fails to
            // parse, Create never runs and nothing from the batch reaches the service.
            var areaDtos = new List<AreaDto>();
            try
            {
                foreach (var area in areas)
                {
                    var data = (AreaDto)JsonConvert.DeserializeObject(area.ToString(), type, jsonSerializerSettings);
                    areaDtos.Add(data);
                }

                // The whole list goes to the service in one call, tied to the given area level.
                _areaService.Create(areaLevelId, areaDtos);

                result = true;
            }
            catch (Exception)
            {
                // Any failure, whether in parsing or inside the service, is reported as false with
                // status 200 instead of an error status.
                result = false;
            }

            return Request.CreateResponse(HttpStatusCode.OK, result);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage PutData(Guid areaLevelId, object area)
        {
            bool result;
            try
            {
                var jsonSerializerSettings = new JsonSerializerSettings();
                var type = typeof(AreaDto);

                var data = (AreaDto)JsonConvert.DeserializeObject(area.ToString(), type, jsonSerializerSettings);
                // Update receives the level id separately from the DTO, and success means only
                // that neither parsing nor the update threw.
                _areaService.Update(areaLevelId, data);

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
