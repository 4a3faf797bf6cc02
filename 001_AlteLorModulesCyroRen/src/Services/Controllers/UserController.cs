/*
 * Exposes two POST endpoints that return answers from an IUserService, whose methods take no
 * arguments. IsAdmin needs View access and GetUserId needs Edit access. Both also need an
 * anti-forgery token and reply with status 200 and the service's answer as the body. The
 * parameterless constructor gets the default UserService from ServiceLocator.
 */
using System.Net;
using System.Net.Http;
using System.Web.Http;
using DotNetNuke.Common;
using DotNetNuke.Web.Api;
using AlteLor.Modules.CyroRen.Components.Services;

namespace AlteLor.Modules.CyroRen.Services.Controllers
{
    [SupportedModules("CyroRen")]
    public class UserController : DnnApiController
    {
        private readonly IUserService _userService;
        public UserController(IUserService userService)
        {
            // Throws on a null service, so both actions can call it without a check.
            Requires.NotNull(userService);
            _userService = userService;
        }

        public UserController() :
            this(DotNetNuke.Framework.ServiceLocator<IUserService, UserService>.Instance)
        { }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.View)]
        public HttpResponseMessage IsAdmin()
        {
            // A plain false comes back with status 200 too, so the client must read the body.
            bool isAdmin = _userService.IsAdmin();
            return Request.CreateResponse(HttpStatusCode.OK, isAdmin);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = DotNetNuke.Security.SecurityAccessLevel.Edit)]
        public HttpResponseMessage GetUserId()
        {
            var userId = _userService.GetUserId();
            return Request.CreateResponse(HttpStatusCode.OK, userId);
        }
    }
}
