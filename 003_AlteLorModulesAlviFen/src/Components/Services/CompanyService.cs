/*
 * Lists a portal's companies by loading every Company row and keeping those with a matching
 * PortalId whose IsActive flag is set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using DotNetNuke.Data;
using DotNetNuke.Entities.Portals;
using AlteLor.Modules.AlviFen.Components.Domain;

namespace AlteLor.Modules.AlviFen.Components.Services
{
    public class CompanyService
    {
        public static IEnumerable<Company> GetAll(int portalId)
        {
            return GenericService<Company>.GetAll().Where(c => c.PortalId == portalId && c.IsActive);
        }
    }
}
