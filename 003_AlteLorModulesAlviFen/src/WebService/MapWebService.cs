/*
 * Script-callable ASMX service that lets an administrator link a map state to an area. It reports
 * success or failure only as a boolean.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using System.Web.Services;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Entities.Users;
using AlteLor.Modules.AlviFen.Components.Services;

namespace AlteLor.Modules.AlviFen.WebService
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    [ScriptService]
    public class MapWebService : System.Web.Services.WebService
    {
        /// <summary>
        /// Returns true only after the save completes. A missing user, a user outside the
        /// "Administrators" role, or any exception returns false, so callers cannot tell these
        /// cases apart.
        /// </summary>
        [WebMethod]
        public bool Assign(Guid areaId, Guid stateId)
        {
            try
            {
                var user = UserController.GetUserById(PortalSettings.Current.PortalId, PortalSettings.Current.UserId);
                if (user == null || !user.IsInRole("Administrators"))
                {
                    return false;
                }

                // Save takes the state id first and the area id second, the reverse of this
                // method's parameter order.
                MapConfigService.Save(stateId, areaId);

                return true;

            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
