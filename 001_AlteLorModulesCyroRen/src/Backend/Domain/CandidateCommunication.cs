namespace AlteLor.Modules.CyroRen.Backend.Domain
{
    using System;

    using DotNetNuke.ComponentModel.DataAnnotations;

    /// <summary>
    /// Methods and properties of candidate communication.
    /// </summary>
    [TableName("HFL_JLPro_CandidateCommunication")]
    [PrimaryKey("Id")]
    public class CandidateCommunication : DomainObject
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
        /// Gets or sets the agent user identifier.
        /// </summary>
        /// <value>
        /// The agent user identifier.
        /// </value>
        public int? AgentUserId { get; set; }

        /// <summary>
        /// Gets or sets the subject.
        /// </summary>
        /// <value>
        /// The subject.
        /// </value>
        public string Subject { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        public string Message { get; set; }
    }
}
