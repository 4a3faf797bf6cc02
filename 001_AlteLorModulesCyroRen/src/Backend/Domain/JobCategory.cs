namespace AlteLor.Modules.CyroRen.Backend.Domain
{
    using System;

    using DotNetNuke.ComponentModel.DataAnnotations;

    /// <summary>
    /// Information about jobCategories.
    /// </summary>
    [TableName("HFL_JLPro_JobCategory")]
    [PrimaryKey("Id")]
    public class JobCategory : DomainObject
    {
        /// <summary>
        /// Gets or sets the job category identifier.
        /// </summary>
        /// <value>
        /// The job category identifier.
        /// </value>
        public Guid JobCategoryId { get; set; }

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
    }
}
