// Stand-in for DNN's host application (Global.asax): at start it runs the modules' install scripts and
// registers the Web API routes of every IServiceRouteMapper in the site's bin assemblies at
// "DesktopModules/{moduleFolderName}/API/{url}", as DNN's Services Framework does.
using System;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Compilation;
using System.Web.Http;
using DotNetNuke.Web.Api;

namespace DotNetNuke.Hosting
{
    public class SiteApplication : HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {
            DotNetNuke.Hosting.Site.Install();
            var mapRoute = new MapRoute();
            var mappers = BuildManager.GetReferencedAssemblies().Cast<Assembly>().SelectMany(LoadableTypes)
                .Where(t => typeof(IServiceRouteMapper).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract);
            foreach (var type in mappers)
            {
                ((IServiceRouteMapper)Activator.CreateInstance(type)).RegisterRoutes(mapRoute);
            }

            GlobalConfiguration.Configuration.EnsureInitialized();
        }

        private static Type[] LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null).ToArray();
            }
        }

        private class MapRoute : IMapRoute
        {
            public void MapHttpRoute(string moduleFolderName, string routeName, string url, string[] namespaces)
            {
                GlobalConfiguration.Configuration.Routes.MapHttpRoute(moduleFolderName + "-" + routeName,
                    "DesktopModules/" + moduleFolderName + "/API/" + url);
            }
        }
    }
}
