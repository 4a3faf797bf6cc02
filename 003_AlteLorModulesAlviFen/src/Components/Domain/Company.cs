/*
 * Company row of table HFL_JLPro_Company, keyed by Id, with its portal, name and active flag.
 */
using DotNetNuke.ComponentModel.DataAnnotations;

namespace AlteLor.Modules.AlviFen.Components.Domain
{
    [ TableName("HFL_JLPro_Company")]
    [ PrimaryKey("Id")]
    public class Company : DomainObject
    {
        public int PortalId { get; set; }

        public string CompanyName { get; set; }

        public bool IsActive { get; set; }
    }
}
