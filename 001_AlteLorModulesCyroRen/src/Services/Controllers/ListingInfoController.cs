/*
 * Reads and saves one listing's info for a language. The read passes listing id and language to
 * the info service. The save normalises the posted JSON's Id, deserializes it into a
 * ListingInfoDto and returns the service's Save result directly.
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
    public class ListingInfoController : DnnApiController
    {
        private readonly IListingInfoService _listingInfoService;

        public ListingInfoController(IListingInfoService listingInfoService)
        {
            Requires.NotNull(listingInfoService);
            _listingInfoService = listingInfoService;
        }

        /// <summary>
        /// Parameterless constructor for the framework; the default service comes from DNN's
        /// ServiceLocator.
        /// </summary>
        public ListingInfoController() : this(ServiceLocator<IListingInfoService, ListingInfoService>.Instance)
        {
        }

        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Anonymous)]
        [ValidateAntiForgeryToken]
        [HttpGet]
        public HttpResponseMessage GetListingInfo(Guid listingId, string languageCode)
        {
            var listingInfo = _listingInfoService.GetListinginfo(listingId, languageCode);
            return Request.CreateResponse(listingInfo);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage PutData(Guid listingId, object listingInfo)
        {
            var settings = new JsonSerializerSettings();
            Type dtoType = typeof(ListingInfoDto);

            // The null-conditional call means that a missing Id property, as well as an empty one,
            // is set to Guid.Empty before deserialization.
            if (string.IsNullOrEmpty((((JObject)listingInfo).GetValue("Id"))?.ToString()))
            {
                ((JObject)listingInfo)["Id"] = Guid.Empty;
            }

            var data = JsonConvert.DeserializeObject(listingInfo.ToString(), dtoType, settings);

            // No exception handling here, so deserialization or Save failures surface through the
            // Web API pipeline.
            var result = _listingInfoService.Save(listingId, (ListingInfoDto)data);
            return Request.CreateResponse(result);
        }
    }
}
