namespace AlteLor.Modules.CyroRen.Backend.Domain
{
    using System;

    using DotNetNuke.ComponentModel.DataAnnotations;

    /// <summary>
    /// Methods and properties of candidate answer.
    /// </summary>
    [TableName("HFL_JLPro_CandidateAnswer")]
    [PrimaryKey("Id")]
    public class CandidateAnswer : DomainObject
    {
        /// <summary>
        /// Gets or sets the candidate identifier.
        /// </summary>
        /// <value>
        /// The candidate identifier.
        /// </value>
        public Guid CandidateId { get; set; }

        /// <summary>
        /// Gets or sets the application answer identifier.
        /// </summary>
        /// <value>
        /// The application answer identifier.
        /// </value>
        public Guid ApplicationAnswerId { get; set; }
    }
}
