namespace AlteLor.Modules.CyroRen.Backend.Domain
{
    using System;

    using DotNetNuke.ComponentModel.DataAnnotations;

    /// <summary>
    /// Information about jobTypes.
    /// </summary>
    [TableName("HFL_JLPro_JobType")]
    [PrimaryKey("Id")]
    public class JobType : DomainObject
    {
        /// <summary>
        /// Gets or sets the job type identifier.
        /// </summary>
        /// <value>
        /// The job type identifier.
        /// </value>
        public Guid JobTypeId { get; set; }

        /// <summary>
        /// Gets or sets the company identifier.
        /// </summary>
        /// <value>
        /// The company identifier.
        /// </value>
        public Guid CompanyId { get; set; }

        /// <summary>
        /// Gets or sets the job type.
        /// </summary>
        /// <value>
        /// The job type.
        /// </value>
        public string JobTypeValue { get; set; }

        /// <summary>
        /// Gets or sets the language code.
        /// </summary>
        /// <value>
        /// The language code.
        /// </value>
        public string LanguageCode { get; set; }
    }
}
