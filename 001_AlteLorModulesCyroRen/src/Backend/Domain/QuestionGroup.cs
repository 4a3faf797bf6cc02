using DotNetNuke.ComponentModel.DataAnnotations;

namespace AlteLor.Modules.CyroRen.Backend.Domain
{
    using System;

    /// <summary>
    /// Methods and properties of question group.
    /// </summary>
    [TableName("HFL_JLPro_QuestionGroup")]
    [PrimaryKey("Id")]
    public class QuestionGroup : DomainObject
    {
        /// <summary>
        /// Gets or sets the question group identifier.
        /// </summary>
        /// <value>
        /// The question group identifier.
        /// </value>
        public Guid QuestionGroupId { get; set; }

        /// <summary>
        /// Gets or sets the question category identifier.
        /// </summary>
        /// <value>
        /// The question category identifier.
        /// </value>
        public Guid QuestionCategoryId { get; set; }

        /// <summary>
        /// Gets or sets the language code.
        /// </summary>
        /// <value>
        /// The language code.
        /// </value>
        public string LanguageCode { get; set; }

        /// <summary>
        /// Gets or sets the name of the group.
        /// </summary>
        /// <value>
        /// The name of the group.
        /// </value>
        public string GroupName { get; set; }

        /// <summary>
        /// Gets or sets the sort order identifier.
        /// </summary>
        /// <value>
        /// The sort order identifier.
        /// </value>
        public int SortOrderId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is active.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is active; otherwise, <c>false</c>.
        /// </value>
        public bool IsActive { get; set; }
    }
}
