namespace AlteLor.Modules.CyroRen.Backend.Domain
{
    using System;
    using DotNetNuke.ComponentModel.DataAnnotations;

    /// <summary>
    /// Methods and properties of listing title.
    /// </summary>
    [TableName("HFL_JLPro_ListingTitle")]
    [PrimaryKey("Id")]
    public class ListingTitle : DomainObject
    {
        /// <summary>
        /// Gets or sets the job listing identifier.
        /// </summary>
        /// <value>
        /// The job listing identifier.
        /// </value>
        public Guid JobListingId { get; set; }

        /// <summary>
        /// Gets or sets the language code.
        /// </summary>
        /// <value>
        /// The language code.
        /// </value>
        public string LanguageCode { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title { get; set; }
    }
}
