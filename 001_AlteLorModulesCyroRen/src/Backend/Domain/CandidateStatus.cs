namespace AlteLor.Modules.CyroRen.Backend.Domain
{
    using DotNetNuke.ComponentModel.DataAnnotations;

    /// <summary>
    /// Methods and properties of candidate status.
    /// </summary>
    [TableName("HFL_JLPro_CandidateStatus")]
    [PrimaryKey("Id")]
    public class CandidateStatus
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        public string Status { get; set; }
    }
}
