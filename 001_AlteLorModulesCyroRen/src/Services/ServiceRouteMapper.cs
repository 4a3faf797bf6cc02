/*
 * Registers the module's single Web API route, so the controllers in the Controllers namespace
 * answer at {controller}/{action} under CyroRen.
 */
using DotNetNuke.Web.Api;

namespace AlteLor.Modules.CyroRen.Services
{
    public class ServiceRouteMapper : IServiceRouteMapper
    {
        public void RegisterRoutes(IMapRoute mapRouteManager)
        {
            mapRouteManager.MapHttpRoute("CyroRen", "default", "{controller}/{action}", new[] { "AlteLor.Modules.CyroRen.Services.Controllers" });
        }
    }
}
