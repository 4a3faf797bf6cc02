/*
 * Declares two parameterless queries, an admin flag and an integer user id, both resolved by the
 * implementation.
 */
using DotNetNuke.Entities.Portals;
using DotNetNuke.Entities.Users;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public interface IUserService
    {
        bool IsAdmin();
        int GetUserId();
    }
}
