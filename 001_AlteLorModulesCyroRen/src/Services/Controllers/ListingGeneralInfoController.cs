/*
 * Reads and saves a company's general listing information for one language. The read passes
 * company and language to the service. The save takes posted JSON, sets an empty Id to Guid.Empty,
 * deserializes it into a ListingGeneralInfoDto and returns the service's Save result.
 */
using DotNetNuke.Common;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Framework;
using DotNetNuke.Security;
using DotNetNuke.Web.Api;
using AlteLor.Modules.CyroRen.Components.Services;
using AlteLor.Modules.CyroRen.TransferObjects;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Web.Http;

namespace AlteLor.Modules.CyroRen.Services.Controllers
{
    [SupportedModules("CyroRen")]
    public class ListingGeneralInfoController : DnnApiController
    {
        private readonly IListingGeneralInfoService _listingGeneralInfoService;

        public ListingGeneralInfoController(IListingGeneralInfoService listingGeneralInfoService)
        {
            Requires.NotNull(listingGeneralInfoService);
            _listingGeneralInfoService = listingGeneralInfoService;
        }

        /// <summary>
        /// Parameterless constructor for the framework; the default service comes from DNN's
        /// ServiceLocator.
        /// </summary>
        public ListingGeneralInfoController() : this(ServiceLocator<IListingGeneralInfoService, ListingGeneralInfoService>.Instance)
        {
        }

        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Anonymous)]
        [ValidateAntiForgeryToken]
        [HttpGet]
        public HttpResponseMessage GetListingGeneralInfo(Guid companyId, string languageCode)
        {
            var generalInfo = _listingGeneralInfoService.GetListingGeneralInfo(companyId, languageCode);
            return Request.CreateResponse(generalInfo);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage PutData(Guid companyId, object listingGeneralInfo)
        {
            var settings = new JsonSerializerSettings();
            Type dtoType = typeof(ListingGeneralInfoDto);

            // The body must be a JObject with an Id property. An empty Id string becomes
            // Guid.Empty, so a record without an id still deserializes and is sent to Save.
            if (string.IsNullOrEmpty((((JObject)listingGeneralInfo).GetValue("Id")).ToString()))
            {
                ((JObject)listingGeneralInfo)["Id"] = Guid.Empty;
            }
            
            var data = JsonConvert.DeserializeObject(listingGeneralInfo.ToString(), dtoType, settings);

            // The save is keyed by company id, not by a listing id as in the other listing
            // controllers.
            var result = _listingGeneralInfoService.Save(companyId, (ListingGeneralInfoDto)data);
            return Request.CreateResponse(result);
        }
    }
}
