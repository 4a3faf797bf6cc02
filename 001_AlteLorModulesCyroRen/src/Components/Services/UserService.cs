/*
 * Reports who the current portal user is and whether they hold the "Administrators" role, reading
 * from PortalSettings.Current.
 */
using System;
using AlteLor.Modules.CyroRen.Backend.Domain;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public class UserService : DotNetNuke.Framework.ServiceLocator<IUserService, UserService>, IUserService
    {
        protected override Func<IUserService> GetFactory()
        {
            return () => new UserService();
        }

        public bool IsAdmin()
        {
            // Loads the current user by portal and user id. The result is false when no user is
            // found, otherwise it is the role check.
            var user = DotNetNuke.Entities.Users.UserController.GetUserById(DotNetNuke.Entities.Portals.PortalSettings.Current.PortalId, DotNetNuke.Entities.Portals.PortalSettings.Current.UserId);      
            return user != null && user.IsInRole("Administrators");

        }

        public int GetUserId()
        {
            return DotNetNuke.Entities.Portals.PortalSettings.Current.UserId;
        }
    }
}
