/*
 * Lets anonymous callers read a listing's content for one category and language, and lets editors
 * save it. Reads pass company, listing, category and language straight to the content service. The
 * save action turns the posted JSON into a ListingContentDto and returns the service's Save result
 * as the response body.
 */
using System;
using System.Net.Http;
using System.Web.Http;
using DotNetNuke.Common;
using DotNetNuke.Entities.Portals;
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
    public class ListingContentController : DnnApiController
    {
        private readonly IListingContentService _listingContentService;

        public ListingContentController(IListingContentService listingContentService)
        {
            Requires.NotNull(listingContentService);
            _listingContentService = listingContentService;
        }

        /// <summary>
        /// Parameterless constructor for the framework; it resolves the default content service
        /// through DNN's ServiceLocator.
        /// </summary>
        public ListingContentController() : this(ServiceLocator<IListingContentService, ListingContentService>.Instance)
        {
        }

        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Anonymous)]
        [ValidateAntiForgeryToken]
        [HttpGet]
        public HttpResponseMessage GetListingContent(Guid companyId, Guid listingId, Guid listingCategoryId, string languageCode)
        {
            var content = _listingContentService.GetListingContent(companyId, listingId, listingCategoryId, languageCode);
            return Request.CreateResponse(content);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage PutData(Guid listingId, object listingContent)
        {
            var settings = new JsonSerializerSettings();
            Type dtoType = typeof(ListingContentDto);
            // The posted object's JSON text is deserialized with default settings; unlike the
            // sibling controllers, no empty Id is replaced first.
            var data = JsonConvert.DeserializeObject(listingContent.ToString(), dtoType, settings);

            // There is no try/catch here, so an exception from deserialization or Save is left to
            // the Web API pipeline instead of being turned into a boolean.
            var result = _listingContentService.Save(listingId, (ListingContentDto)data);
            return Request.CreateResponse(result);
        }
    }
}
