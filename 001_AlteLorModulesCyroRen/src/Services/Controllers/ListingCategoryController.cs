/*
 * Serves listing categories for a company through DNN Web API. Anonymous callers read the
 * categories for one language, and editors list, fetch, bulk-create, update and delete them. Each
 * action hands its parameters to the category service and wraps the result in a response. The two
 * write actions that take raw JSON convert it to ListingCategoryDto themselves and report success
 * as a boolean in a 200 response rather than as an error status.
 */
using DotNetNuke.Common;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Framework;
using DotNetNuke.Security;
using DotNetNuke.Web.Api;
using AlteLor.Modules.CyroRen.Components.Services;
using AlteLor.Modules.CyroRen.TransferObjects;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Web.Http;

namespace AlteLor.Modules.CyroRen.Services.Controllers
{
    [SupportedModules("CyroRen")]
    public class ListingCategoryController : DnnApiController
    {
        /// <summary>
        /// Set once in a constructor and never replaced, so what every endpoint returns depends
        /// entirely on this service.
        /// </summary>
        private readonly IListingCategoryService _listingCategoryService;

        public ListingCategoryController(IListingCategoryService listingCategoryService)
        {
            // Throws during construction when no service is given, rather than failing later on
            // the first request.
            Requires.NotNull(listingCategoryService);
            _listingCategoryService = listingCategoryService;
        }

        /// <summary>
        /// Used when the framework builds the controller without arguments; it takes the default
        /// service from DNN's ServiceLocator, while the other constructor lets callers supply their
        /// own.
        /// </summary>
        public ListingCategoryController() : this(ServiceLocator<IListingCategoryService, ListingCategoryService>.Instance)
        {
        }

        /// <summary>
        /// Anonymous access is allowed, but the anti-forgery token is still checked, so a request
        /// without the token is rejected.
        /// </summary>
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Anonymous)]
        [ValidateAntiForgeryToken]
        [HttpGet]
        public HttpResponseMessage GetCategories(Guid companyId, string languageCode)
        {
            var categories = _listingCategoryService.GetCategories(companyId, languageCode);
            return Request.CreateResponse(categories);
        }

        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        [ValidateAntiForgeryToken]
        [HttpGet]
        public HttpResponseMessage GetList(Guid companyId)
        {
            // Unlike GetCategories, no language code is passed here, only the company id.
            var categories = _listingCategoryService.GetAll(companyId);
            return Request.CreateResponse(categories);
        }

        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        [ValidateAntiForgeryToken]
        [HttpGet]
        public HttpResponseMessage GetListingCategory(Guid id)
        {
            var category = _listingCategoryService.GetById(id);
            return Request.CreateResponse(category);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage PutDatas(Guid companyId, object[] lisitngCategories)
        {
            bool result;
            var settings = new JsonSerializerSettings();
            Type dtoType = typeof(ListingCategoryDto);
            var listingCategoryDtos = new List<ListingCategoryDto>();
            try
            {
                // Each element arrives as untyped JSON, and ToString yields its JSON text, which
                // is then deserialized into a ListingCategoryDto with default settings.
                foreach (var item in lisitngCategories)
                {
                    var data = JsonConvert.DeserializeObject(item.ToString(), dtoType, settings);
                    listingCategoryDtos.Add((ListingCategoryDto) data);
                }

                // Create runs once for the whole list, and only after every element has converted,
                // so one malformed element means nothing is handed to the service.
                _listingCategoryService.Create(companyId,listingCategoryDtos);

                result = true;
            }
            catch (Exception)
            {
                // Any exception from conversion or from Create becomes false, and the status stays
                // 200, so callers must read the body to detect a failure.
                result = false;
            }

            return Request.CreateResponse(HttpStatusCode.OK, result);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage PutData(Guid companyId, object listingCategory)
        {
            bool result;

            try
            {
                var settings = new JsonSerializerSettings();
                Type dtoType = typeof(ListingCategoryDto);
                var data = JsonConvert.DeserializeObject(listingCategory.ToString(), dtoType, settings);

                _listingCategoryService.Update(companyId, (ListingCategoryDto)data);

                result = true;
            }
            catch (Exception)
            {
                // As in PutDatas, a failure in conversion or in Update is reported only as false
                // in a 200 response.
                result = false;
            }

            return Request.CreateResponse(HttpStatusCode.OK, result);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage Delete(Guid listingCategoryId)
        {
            // Whatever Delete returns is sent back unchanged with status 200.
            var result = _listingCategoryService.Delete(listingCategoryId);
            return Request.CreateResponse(HttpStatusCode.OK, result);
        }
    }
}
