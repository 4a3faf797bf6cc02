namespace AlteLor.Modules.CyroRen.Backend.Domain
{
    using System;

    using DotNetNuke.ComponentModel.DataAnnotations;

    /// <summary>
    /// Methods and properties of listing info.
    /// </summary>
    [TableName("HFL_JLPro_ListingInfo")]
    [PrimaryKey("Id")]
    public class ListingInfo : DomainObject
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
        /// Gets or sets the information value.
        /// </summary>
        /// <value>
        /// The information value.
        /// </value>
        public string InfoValue { get; set; }
    }
}
