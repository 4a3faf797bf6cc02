namespace AlteLor.Modules.CyroRen.Backend.Domain
{
    using DotNetNuke.ComponentModel.DataAnnotations;
    using System;
    /// <summary>
    /// Methods and properties of listing file.
    /// </summary>
    [TableName("HFL_JLPro_ListingFile")]
    [PrimaryKey("Id")]
    public class ListingFile : DomainObject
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
        /// Gets or sets the name of the file.
        /// </summary>
        /// <value>
        /// The name of the file.
        /// </value>
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets the file URL.
        /// </summary>
        /// <value>
        /// The file URL.
        /// </value>
        public string FileUrl { get; set; }
    }
}
