namespace AlteLor.Modules.CyroRen.Backend.Domain
{
    using System;

    using DotNetNuke.ComponentModel.DataAnnotations;

    /// <summary>
    /// Methods and properties of job listing.
    /// </summary>
    [TableName("HFL_JLPro_JobListing")]
    [PrimaryKey("Id")]
    public class JobListing : DomainObject
    {
        /// <summary>
        /// Gets or sets the portal identifier.
        /// </summary>
        /// <value>
        /// The portal identifier.
        /// </value>
        public int PortalId { get; set; }

        /// <summary>
        /// Gets or sets the company identifier.
        /// </summary>
        /// <value>
        /// The company identifier.
        /// </value>
        public Guid CompanyId { get; set; }

        /// <summary>
        /// Gets or sets the job listing number.
        /// </summary>
        /// <value>
        /// The job listing number.
        /// </value>
        public string JobListingNumber { get; set; }

        /// <summary>
        /// Gets or sets the date posted.
        /// </summary>
        /// <value>
        /// The date posted.
        /// </value>
        public DateTime? DatePosted { get; set; }

        /// <summary>
        /// Gets or sets the type of the job.
        /// </summary>
        /// <value>
        /// The type of the job.
        /// </value>
        public Guid? JobTypeId { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>
        /// The category.
        /// </value>
        public Guid? JobCategoryId { get; set; }

        /// <summary>
        /// Gets or sets the area identifier.
        /// </summary>
        /// <value>
        /// The area identifier.
        /// </value>
        public Guid? AreaId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is active.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is active; otherwise, <c>false</c>.
        /// </value>
        public bool IsActive { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether this instance use in rotator.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is use in rotator; otherwise, <c>false</c>.
        /// </value>
        public bool UseInRotator { get; set; }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        /// <value>
        /// The comment.
        /// </value>
        public string Comment { get; set; }

        /// <summary>
        /// Gets or sets the expiration date.
        /// </summary>
        /// <value>
        /// The expiration date.
        /// </value>
        public DateTime? ExpirationDate { get; set; }
    }
}
