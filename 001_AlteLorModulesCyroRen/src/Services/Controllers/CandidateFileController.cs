/*
 * Exposes the module's web API endpoints for candidate files: two anonymous upload actions, a
 * JSON-to-DTO create action and a guarded delete. Both uploads buffer the multipart body in
 * memory, require its single part to be non-empty, check the stored name with EnsurePlainFileName,
 * hand the stream to the file service under the current portal, and return a FileDto whose link
 * points into that portal's CandidateFiles folder. Every action also needs a valid anti-forgery
 * token.
 */
using DotNetNuke.Common;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Framework;
using DotNetNuke.Web.Api;
using AlteLor.Modules.CyroRen.Components.Services;
using AlteLor.Modules.CyroRen.TransferObjects;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;

namespace AlteLor.Modules.CyroRen.Services.Controllers
{
    /// <summary>
    /// Both constructors end by storing two services that the actions share; neither reference is
    /// changed after construction.
    /// </summary>
    [SupportedModules("CyroRen")]
    public class CandidateFileController : DnnApiController
    {
        private readonly ICandidateFileService _candidateFileService;
        private readonly IFileService _fileService;

        /// <summary>
        /// Requires.NotNull throws for either null service, so every action can use both fields
        /// without a null check.
        /// </summary>
        public CandidateFileController(ICandidateFileService candidateFileService, IFileService fileService)
        {
            Requires.NotNull(candidateFileService);
            Requires.NotNull(fileService);
            _candidateFileService = candidateFileService;
            _fileService = fileService;
        }

        /// <summary>
        /// With no arguments the default ServiceLocator instances of both services are used; the
        /// other constructor lets a caller supply its own.
        /// </summary>
        public CandidateFileController()
            : this(ServiceLocator<ICandidateFileService, CandidateFileService>.Instance, ServiceLocator<IFileService, FileService>.Instance)
        {
        }

        [HttpPost]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.Anonymous)]
        [ValidateAntiForgeryToken]
        public async Task<HttpResponseMessage> SaveApplicationFile(Guid listingId, string fileName, string emailAddress)
        {
            // The whole multipart body is read into memory before any check runs, so upload size
            // is bounded only by what the host accepts.
            var streamProvider = new MultipartMemoryStreamProvider();
            await Request.Content.ReadAsMultipartAsync(streamProvider);

            if (streamProvider.Contents.Count > 0)
            {
                // Single throws if the request holds more than one part, so exactly one file is
                // accepted per call.
                var stream = await streamProvider.Contents.Single().ReadAsStreamAsync();
                if (stream.Length > 0)
                {
                    var newName = listingId + "_" + emailAddress.Replace("@", "_at_") + "_" + fileName;
                    // The check runs on the combined name, so an invalid character from any of the
                    // three inputs leads to a 400 response before anything is stored.
                    EnsurePlainFileName(newName);
                    int fileId = _fileService.AddCandidateFile(newName, stream, PortalSettings.Current.PortalId);

                    // FileName keeps the caller's original name, while FileLink uses the combined
                    // stored name.
                    FileDto fileDto = new FileDto
                    {
                        FileId = fileId,
                        FileName = fileName,
                        FileLink = "/Portals/" + PortalSettings.Current.PortalId + "/JobListingPro/CandidateFiles/" + newName
                    };

                    return Request.CreateResponse(fileDto);
                }

                // An empty part gets the same 415 response and message as a request with no parts.
                throw new HttpResponseException(Request.CreateResponse(HttpStatusCode.UnsupportedMediaType, "Count < 1"));
            }

            throw new HttpResponseException(Request.CreateResponse(HttpStatusCode.UnsupportedMediaType, "Count < 1"));
        }

        [HttpPost]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.Anonymous)]
        [ValidateAntiForgeryToken]
        public async Task<HttpResponseMessage> SaveCommunicationFile(string fileName)
        {
            var streamProvider = new MultipartMemoryStreamProvider();
            await Request.Content.ReadAsMultipartAsync(streamProvider);

            if (streamProvider.Contents.Count > 0)
            {
                var stream = await streamProvider.Contents.Single().ReadAsStreamAsync();
                if (stream.Length > 0)
                {
                    // Unlike application files, the caller's name is stored unchanged, so two
                    // uploads with the same name reach the file service under one name.
                    EnsurePlainFileName(fileName);
                    int fileId = _fileService.AddCandidateFile(fileName, stream, PortalSettings.Current.PortalId);

                    FileDto fileDto = new FileDto
                    {
                        FileId = fileId,
                        FileName = fileName,
                        FileLink = "/Portals/" + PortalSettings.Current.PortalId + "/JobListingPro/CandidateFiles/" + fileName
                    };

                    return Request.CreateResponse(fileDto);
                }

                throw new HttpResponseException(Request.CreateResponse(HttpStatusCode.UnsupportedMediaType, "Count < 1"));
            }

            throw new HttpResponseException(Request.CreateResponse(HttpStatusCode.UnsupportedMediaType, "Count < 1"));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.Anonymous)]
        public HttpResponseMessage PutData(Guid candidateId, object candidateFile)
        {
            var settings = new Newtonsoft.Json.JsonSerializerSettings { };
            var dtoType = typeof(CandidateFileDto);
            // The posted value is turned back into text and parsed as JSON into a
            // CandidateFileDto; the empty settings object means default Json.NET behaviour.
            var data = JsonConvert.DeserializeObject(candidateFile.ToString(), dtoType, settings);
            var result = _candidateFileService.Create(candidateId, (CandidateFileDto)data);
            return Request.CreateResponse(result);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.Anonymous)]
        public HttpResponseMessage DeleteApplicationFile(int id)
        {
            try
            {
                // A file counts as an application file only if looking its name up again in the
                // current portal returns the same id; files stored under another id for that name
                // are left alone.
                var isApplicationFile = _fileService.GetApplicationFileId(_fileService.GetFileName(id), PortalSettings.Current.PortalId) == id;
                if (isApplicationFile)
                {
                    _fileService.DeleteFile(id);
                }
                // The body is true when a delete happened and false when the id did not pass the
                // check.
                return Request.CreateResponse(HttpStatusCode.OK, isApplicationFile);
            }
            catch (Exception)
            {
                // Any failure, whether in the lookups or in the delete, still answers 200 with
                // false, so callers see no error detail.
                return Request.CreateResponse(HttpStatusCode.OK, false);
            }
        }

        /// <summary>
        /// Rejects null, empty, "." and "..", and any name containing a character the platform
        /// forbids in file names, which includes the path separators.
        /// </summary>
        private void EnsurePlainFileName(string name)
        {
            if (string.IsNullOrEmpty(name) || name == "." || name == ".." || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                throw new HttpResponseException(Request.CreateResponse(HttpStatusCode.BadRequest, "Invalid file name"));
            }
        }
    }
}
