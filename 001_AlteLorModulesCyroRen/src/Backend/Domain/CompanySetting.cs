namespace AlteLor.Modules.CyroRen.Backend.Domain
{
    using System;

    using DotNetNuke.ComponentModel.DataAnnotations;

    /// <summary>
    /// Information about settings of a company.
    /// </summary>
    [TableName("HFL_JLPro_CompanySetting")]
    [PrimaryKey("Id")]
    public class CompanySetting : DomainObject
    {
        /// <summary>
        /// Gets or sets the company identifier.
        /// </summary>
        /// <value>
        /// The company identifier.
        /// </value>
        public Guid CompanyId { get; set; }

        /// <summary>
        /// Gets or sets the name of the setting.
        /// </summary>
        /// <value>
        /// The name of the setting.
        /// </value>
        public string SettingName { get; set; }

        /// <summary>
        /// Gets or sets the setting value.
        /// </summary>
        /// <value>
        /// The setting value.
        /// </value>
        public string SettingValue { get; set; }
    }
}
