// Stand-in for DNN's Services Framework: the base controller, its attributes and the route mapping
// contract. The host (Hosting/SiteApplication) maps each IServiceRouteMapper's routes at
// DesktopModules/{moduleFolderName}/API/{url}. Sign-in and module permissions are not rebuilt, so
// the attributes only mark the actions.
using System;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Security;

namespace DotNetNuke.Web.Api
{
    public class DnnApiController : System.Web.Http.ApiController
    {
        public PortalSettings PortalSettings => PortalSettings.Current;
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
    public class DnnModuleAuthorizeAttribute : Attribute
    {
        public SecurityAccessLevel AccessLevel { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class SupportedModulesAttribute : Attribute
    {
        public SupportedModulesAttribute(string supportedModules)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class ValidateAntiForgeryTokenAttribute : Attribute
    {
    }

    public interface IMapRoute
    {
        void MapHttpRoute(string moduleFolderName, string routeName, string url, string[] namespaces);
    }

    public interface IServiceRouteMapper
    {
        void RegisterRoutes(IMapRoute mapRouteManager);
    }
}
