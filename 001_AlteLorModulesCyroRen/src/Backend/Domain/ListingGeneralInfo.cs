namespace AlteLor.Modules.CyroRen.Backend.Domain
{
    using System;

    using DotNetNuke.ComponentModel.DataAnnotations;

    /// <summary>
    /// Methods and properties of listing general info.
    /// </summary>
    [TableName("HFL_JLPro_ListingGeneralInfo")]
    [PrimaryKey("Id")]
    public class ListingGeneralInfo : DomainObject
    {
        /// <summary>
        /// Gets or sets the company identifier.
        /// </summary>
        /// <value>
        /// The company identifier.
        /// </value>
        public Guid CompanyId { get; set; }

        /// <summary>
        /// Gets or sets the general information.
        /// </summary>
        /// <value>
        /// The general information.
        /// </value>
        public string GeneralInfo { get; set; }

        /// <summary>
        /// Gets or sets the language code.
        /// </summary>
        /// <value>
        /// The language code.
        /// </value>
        public string LanguageCode { get; set; }
    }
}
