/*
 * Maps a job listing row for a portal and company, with optional type, category and area ids,
 * posting and expiration dates, and active and rotator flags.
 */
using System;
using DotNetNuke.ComponentModel.DataAnnotations;

namespace AlteLor.Modules.AlviFen.Components.Domain
{
    [ TableName("HFL_JLPro_JobListing")]
    [ PrimaryKey("Id")]
    public class JobListing : DomainObject
    {
        #region Properties

        public int PortalId { get; set; }

        public Guid CompanyId { get; set; }

        public string JobListingNumber { get; set; }

        public DateTime? DatePosted { get; set; }

        public Guid? JobTypeId { get; set; }

        public Guid? JobCategoryId { get; set; }

        public Guid? AreaId { get; set; }

        public bool IsActive { get; set; }

        public bool UseInRotator { get; set; }

        public string Comment { get; set; }

        public DateTime? ExpirationDate { get; set; }

        /// <summary>
        /// Title, Info, Area and Category are not table columns; they hold text filled in by
        /// whatever code loads the listing.
        /// </summary>
        [IgnoreColumn]
        public string Title { get; set; }

        [IgnoreColumn]
        public string Info { get; set; }

        [IgnoreColumn]
        public string Area { get; set; }

        [IgnoreColumn]
        public string Category { get; set; }
        #endregion
    }
}
