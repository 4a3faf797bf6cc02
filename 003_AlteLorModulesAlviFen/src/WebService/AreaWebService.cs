/*
 * Script-callable ASMX service that returns a company's areas in one language as JSON for client
 * code. It passes the call straight to AreaService.GetAll.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using System.Web.Services;
using AlteLor.Modules.AlviFen.Components.Domain;
using AlteLor.Modules.AlviFen.Components.Services;

namespace AlteLor.Modules.AlviFen.WebService
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class AreaWebService : System.Web.Services.WebService
    {

        /// <summary>
        /// The list comes grouped by level and sorted by name within each level, with AreaLevelName
        /// filled in.
        /// </summary>
        [WebMethod]
        public List<Area> GetAll(Guid companyId, string languageCode)
        {
            return AreaService.GetAll(companyId, languageCode);
        }
    }
}
