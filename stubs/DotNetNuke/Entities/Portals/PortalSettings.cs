// Stand-in for DNN's portal settings: the stand-in site is portal 0, reached by this machine's alias;
// the current user is a setting of the site (sign-in is not rebuilt).
using System.Web;
using DotNetNuke.Framework;
using DotNetNuke.Hosting;

namespace DotNetNuke.Entities.Portals
{
    public class PortalSettings
    {
        public static PortalSettings Current => new PortalSettings();

        public int PortalId => 0;

        public int UserId => Site.IntSetting("CurrentUserId", 1);

        public string DefaultPortalAlias
        {
            get
            {
                var request = HttpContext.Current?.Request;
                return request != null ? request.Url.Authority : Site.Setting("PortalAlias", "localhost");
            }
        }
    }

    public interface IPortalController
    {
        PortalSettings GetCurrentPortalSettings();
    }

    public class PortalController : ServiceLocator<IPortalController, PortalController>, IPortalController
    {
        public PortalSettings GetCurrentPortalSettings()
        {
            return PortalSettings.Current;
        }

        protected override System.Func<IPortalController> GetFactory()
        {
            return () => new PortalController();
        }
    }
}
