/*
 * Manages the files attached to a listing. Anonymous callers list them, and editors save file
 * metadata, delete entries or upload a file. An upload is stored through the file service under a
 * name prefixed with the listing id. The new file id is then written into a ListingFileDto's
 * FileUrl, and that DTO is saved through the listing file service, so each upload creates both a
 * stored file and a listing entry.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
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
    public class ListingFileController : DnnApiController
    {
        private readonly IListingFileService _listingFileService;
        /// <summary>
        /// Handles the stored file itself, while _listingFileService holds the listing-to-file
        /// records.
        /// </summary>
        private readonly IFileService _fileService;

        public ListingFileController(IListingFileService listingFileService, IFileService fileService)
        {
            Requires.NotNull(listingFileService);
            Requires.NotNull(fileService);
            _listingFileService = listingFileService;
            _fileService = fileService;
        }

        /// <summary>
        /// Both dependencies come from DNN's ServiceLocator when the framework creates the
        /// controller without arguments.
        /// </summary>
        public ListingFileController() : this(
            ServiceLocator<IListingFileService, ListingFileService>.Instance,
            ServiceLocator<IFileService, FileService>.Instance)
        {
        }

        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Anonymous)]
        [ValidateAntiForgeryToken]
        [HttpGet]
        public HttpResponseMessage GetList(Guid listingId)
        {
            var files = _listingFileService.GetAll(listingId);
            return Request.CreateResponse(files);
        }

        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        [ValidateAntiForgeryToken]
        [HttpPost]
        public HttpResponseMessage PutData(Guid listingId, object listingFile)
        {
            var settings = new JsonSerializerSettings();
            Type dtoType = typeof(ListingFileDto);

            // The posted body is treated as a JObject; an empty Id string is replaced with
            // Guid.Empty before deserialization, so new entries carry an empty Guid.
            if (string.IsNullOrEmpty((((JObject)listingFile).GetValue("Id")).ToString()))
            {
                ((JObject)listingFile)["Id"] = Guid.Empty;
            }

            var data = JsonConvert.DeserializeObject(listingFile.ToString(), dtoType, settings);

            var result = _listingFileService.Save(listingId, (ListingFileDto)data);
            return Request.CreateResponse(result);
        }

        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        [ValidateAntiForgeryToken]
        [HttpPost]
        public HttpResponseMessage Delete(Guid id)
        {
            var result = _listingFileService.Delete(id);
            return Request.CreateResponse(HttpStatusCode.OK, result);
        }

        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        [ValidateAntiForgeryToken]
        [HttpPost]
        public async Task <HttpResponseMessage> SaveFile(Guid listingId, string fileName)
        {
            var provider = new MultipartMemoryStreamProvider();
            // The whole multipart body is buffered in memory, so file size is bounded by available
            // memory.
            await Request.Content.ReadAsMultipartAsync(provider);

            if (provider.Contents.Count > 0)
            {
                // Single throws when the request holds more than one part, so exactly one file
                // part is expected.
                var file = await provider.Contents.Single().ReadAsStreamAsync();

                if (file.Length > 0)
                {
                    // With fileName "cv.pdf", the stored name becomes the listing id's default
                    // Guid text followed by "_cv.pdf", which keeps equal file names from different
                    // listings apart.
                    var storedFileName = listingId + "_" + fileName;
                    var fileId = _fileService.AddFile(storedFileName, file, PortalSettings.Current.PortalId);

                    ListingFileDto listingFileDto = new ListingFileDto
                    {
                        JobListingId = listingId,
                        LanguageCode = "",
                        FileName = _fileService.GetFileNameWithoutExtension(fileName),
                        FileUrl = "FileID="+fileId
                    };

                    return Request.CreateResponse(_listingFileService.Save(listingId, listingFileDto));
                }
            }

            // Reached both when there are no parts and when the single part is empty, and in both
            // cases it answers with 415 and the text "Count < 1".
            throw new HttpResponseException(Request.CreateResponse(HttpStatusCode.UnsupportedMediaType, "Count < 1"));
        }
    }
}
