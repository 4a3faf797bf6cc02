/*
 * Carries a company's contact data, its portal, its active flag and an optional linked user
 * account.
 */
namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class CompanyDto : ResourceBaseDto
    {
        public virtual int PortalId { get; set; }

        /// <summary>
        /// Unlike the other properties, it is not virtual, so a derived class cannot override it.
        /// </summary>
        public int? UserId { get; set; }

        public virtual string CompanyName { get; set; }

        public virtual string Address { get; set; }

        public virtual string ZipCode { get; set; }

        public virtual string City { get; set; }

        public virtual string State { get; set; }

        public virtual string Country { get; set; }

        public virtual string Email { get; set; }

        public virtual string Phone { get; set; }

        public virtual string Fax { get; set; }

        public virtual bool IsActive { get; set; }
    }
}
