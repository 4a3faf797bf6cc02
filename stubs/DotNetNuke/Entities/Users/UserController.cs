// Stand-in for DNN's user store: a short user list of the site (setting "Users", "id:name:role|role;...").
using System.Collections;
using System.Linq;
using DotNetNuke.Hosting;

namespace DotNetNuke.Entities.Users
{
    public class UserInfo
    {
        private string[] _roles;

        public int UserID { get; private set; }

        public string Username { get; private set; }

        /// <summary>
        /// A plain match on the listed roles; DNN also grants superusers any role.
        /// </summary>
        public bool IsInRole(string role)
        {
            return _roles.Contains(role);
        }

        internal static UserInfo[] All()
        {
            return Site.ListSetting("Users", "1:host:Administrators|Registered Users;2:editor:Registered Users")
                .Select(p => new { Id = p.Key, Parts = p.Value.Split(':') })
                .Select(p => new UserInfo { UserID = p.Id, Username = p.Parts[0], _roles = p.Parts.Length > 1 ? p.Parts[1].Split('|') : new string[0] })
                .ToArray();
        }
    }

    public class UserController
    {
        /// <summary>
        /// portalId is ignored here.
        /// </summary>
        public static ArrayList GetUsers(int portalId)
        {
            return new ArrayList(UserInfo.All());
        }

        public static UserInfo GetUserById(int portalId, int userId)
        {
            return UserInfo.All().FirstOrDefault(u => u.UserID == userId);
        }
    }
}
