namespace AlteLor.Modules.CyroRen.Backend.Domain
{
    using System;

    using DotNetNuke.ComponentModel.DataAnnotations;

    /// <summary>
    /// Methods and properties of listing content.
    /// </summary>
    [TableName("HFL_JLPro_ListingContent")]
    [PrimaryKey("Id")]
    public class ListingContent : DomainObject
    {
        /// <summary>
        /// Gets or sets the job listing identifier.
        /// </summary>
        /// <value>
        /// The job listing identifier.
        /// </value>
        public Guid JobListingId { get; set; }

        /// <summary>
        /// Gets or sets the listing category identifier.
        /// </summary>
        /// <value>
        /// The listing category identifier.
        /// </value>
        public Guid ListingCategoryId { get; set; }

        /// <summary>
        /// Gets or sets the language code.
        /// </summary>
        /// <value>
        /// The language code.
        /// </value>
        public string LanguageCode { get; set; }

        /// <summary>
        /// Gets or sets the content value.
        /// </summary>
        /// <value>
        /// The content value.
        /// </value>
        public string ContentValue { get; set; }
    }
}
