namespace AlteLor.Modules.CyroRen.Backend.Domain
{
    using System;

    using DotNetNuke.ComponentModel.DataAnnotations;

    /// <summary>
    /// Methods and properties of listing category.
    /// </summary>
    [TableName("HFL_JLPro_ListingCategory")]
    [PrimaryKey("Id")]
    public class ListingCategory : DomainObject
    {
        /// <summary>
        /// Gets or sets the listing category identifier.
        /// </summary>
        /// <value>
        /// The listing category identifier.
        /// </value>
        public Guid ListingCategoryId { get; set; }

        /// <summary>
        /// Gets or sets the company identifier.
        /// </summary>
        /// <value>
        /// The company identifier.
        /// </value>
        public Guid CompanyId { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>
        /// The category.
        /// </value>
        public string Category { get; set; }

        /// <summary>
        /// Gets or sets the language code.
        /// </summary>
        /// <value>
        /// The language code.
        /// </value>
        public string LanguageCode { get; set; }
        
        /// <summary>
        /// Gets or sets the sort order identifier.
        /// </summary>
        /// <value>
        /// The sort order identifier.
        /// </value>
        public int SortOrderId { get; set; }
    }
}
