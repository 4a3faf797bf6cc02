namespace AlteLor.Modules.CyroRen.Backend.Domain
{
    using System;

    using DotNetNuke.ComponentModel.DataAnnotations;

    /// <summary>
    /// Methods and properties of candidate listing.
    /// </summary>
    [TableName("HFL_JLPro_CandidateListing")]
    [PrimaryKey("Id")]
    public class CandidateListing : DomainObject
    {
        /// <summary>
        /// Gets or sets the candidate identifier.
        /// </summary>
        /// <value>
        /// The candidate identifier.
        /// </value>
        public Guid CandidateId { get; set; }

        /// <summary>
        /// Gets or sets the job listing identifier.
        /// </summary>
        /// <value>
        /// The job listing identifier.
        /// </value>
        public Guid JobListingId { get; set; }

        /// <summary>
        /// Gets or sets the status identifier.
        /// </summary>
        /// <value>
        /// The status identifier.
        /// </value>
        public int StatusId { get; set; }

        /// <summary>
        /// Gets or sets the available to start.
        /// </summary>
        /// <value>
        /// The available to start.
        /// </value>
        public DateTime? AvailableToStart { get; set; }

        /// <summary>
        /// Gets or sets the salary requirements.
        /// </summary>
        /// <value>
        /// The salary requirements.
        /// </value>
        public string SalaryRequirements { get; set; }
    }
}
