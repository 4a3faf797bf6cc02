/*
 * Reads and saves one listing's title for a language. The read passes listing id and language to
 * the title service. The save normalises the posted JSON's Id, deserializes it into a
 * ListingTitleDto and returns the service's Save result unchanged.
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
    public class ListingTitleController : DnnApiController
    {
        private readonly IListingTitleService _listingTitleService;

        public ListingTitleController(IListingTitleService listingTitleService)
        {
            Requires.NotNull(listingTitleService);
            _listingTitleService = listingTitleService;
        }

        /// <summary>
        /// Parameterless constructor for the framework; the default service comes from DNN's
        /// ServiceLocator.
        /// </summary>
        public ListingTitleController() : this(ServiceLocator<IListingTitleService, ListingTitleService>.Instance)
        {
        }

        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Anonymous)]
        [ValidateAntiForgeryToken]
        [HttpGet]
        public HttpResponseMessage GetListingTitle(Guid listingId, string languageCode)
        {
            var listingTitle = _listingTitleService.GetListingTitle(listingId, languageCode);
            return Request.CreateResponse(listingTitle);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage PutData(Guid listingId, object listingTitle)
        {
            var settings = new JsonSerializerSettings();
            Type dtoType = typeof(ListingTitleDto);

            // A missing or empty Id is set to Guid.Empty, because the null-conditional call
            // returns null for an absent property and IsNullOrEmpty treats that as empty.
            if (string.IsNullOrEmpty((((JObject)listingTitle).GetValue("Id"))?.ToString()))
            {
                ((JObject)listingTitle)["Id"] = Guid.Empty;
            }

            var data = JsonConvert.DeserializeObject(listingTitle.ToString(), dtoType, settings);

            // The Save result is returned as the body with the default 200 status, and exceptions
            // are not caught here.
            var result = _listingTitleService.Save(listingId, (ListingTitleDto)data);
            return Request.CreateResponse(result);
        }
    }
}
