/*
 * Records a domain, its last check and its status, all as strings.
 */
namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class LicensingDto : ResourceBaseDto
    {
        public virtual string Domain { get; set; }

        public virtual string LastCheck { get; set; }

        public virtual string DomainStatus { get; set; }
    }
}
