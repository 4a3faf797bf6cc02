namespace AlteLor.Modules.CyroRen.Backend.Domain
{
    using DotNetNuke.ComponentModel.DataAnnotations;
    using System;

    /// <summary>
    /// Information about languages.
    /// </summary>
    [TableName("HFL_JLPro_Language")]
    [PrimaryKey("Id")]
    public class Language : DomainObject
    {
        /// <summary>
        /// Gets or sets the company identifier.
        /// </summary>
        /// <value>
        /// The company identifier.
        /// </value>
        public Guid CompanyId { get; set; }

        /// <summary>
        /// Gets or sets the language.
        /// </summary>
        /// <value>
        /// The language.
        /// </value>
        public string LanguageName { get; set; }

        /// <summary>
        /// Gets or sets the language code.
        /// </summary>
        /// <value>
        /// The language.
        /// </value>
        public string LanguageCode { get; set; }
    }
}
