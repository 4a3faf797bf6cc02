// Stand-in for DNN's role store: the site's roles (setting "Roles"), numbered in order.
using System.Linq;
using DotNetNuke.Entities.Users;
using DotNetNuke.Hosting;

namespace DotNetNuke.Security.Roles
{
    public class RoleInfo
    {
        public int RoleID { get; set; }
    }

    public class RoleController
    {
        public RoleInfo GetRoleByName(int portalId, string roleName)
        {
            var roles = Site.Setting("Roles", "Administrators;Registered Users").Split(';').ToList();
            var index = roles.IndexOf(roleName);
            return index < 0 ? null : new RoleInfo { RoleID = index };
        }
    }
}
