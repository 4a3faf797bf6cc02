namespace AlteLor.Modules.CyroRen.Backend.Domain
{
    using DotNetNuke.ComponentModel.DataAnnotations;

    /// <summary>
    /// Licensing database methods and properties.
    /// </summary>
    [TableName("HFL_JLPro_Licensing")]
    [PrimaryKey("Id")]
    public class Licensing : DomainObject
    {
        /// <summary>
        /// Gets or sets the domain.
        /// </summary>
        /// <value>
        /// The domain.
        /// </value>
        public string Domain { get; set; }

        /// <summary>
        /// Gets or sets the last check.
        /// </summary>
        /// <value>
        /// The last check.
        /// </value>
        public string LastCheck { get; set; }

        /// <summary>
        /// Gets or sets the domain status.
        /// </summary>
        /// <value>
        /// The domain status.
        /// </value>
        public string DomainStatus { get; set; }
    }
}
