/*
 * Carries a candidate's contact details, company, optional user account, description, active flag
 * and last activity for lists and forms.
 */
using System;

namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class CandidateDto : ResourceBaseDto
    {
        public virtual System.Guid CompanyId { get; set; }

        public virtual int? UserId { get; set; }

        public virtual string Prefix { get; set; }

        public virtual string Title { get; set; }

        public virtual string FirstName { get; set; }

        public virtual string LastName { get; set; }

        public virtual string Address { get; set; }

        public virtual string ZipCode { get; set; }

        public virtual string City { get; set; }

        public virtual string State { get; set; }

        public virtual string Country { get; set; }

        public virtual string Email { get; set; }

        public virtual string Phone { get; set; }

        public virtual string CellPhone { get; set; }

        public virtual string Description { get; set; }

        public virtual bool IsActive { get; set; }

        /// <summary>
        /// Puts the last name first with one space between the parts: LastName Doe and FirstName
        /// Jane give Doe Jane. A null part becomes empty text, so a missing first name leaves a
        /// trailing space.
        /// </summary>
        public virtual string FullName
        {
            get
            {
                return LastName + " " + FirstName;
            }
        }

        public virtual DateTime LastActivity { get; set; }

        /// <summary>
        /// Applications is one string, not a list.
        /// </summary>
        public virtual string Applications { get; set; }
    }
}
