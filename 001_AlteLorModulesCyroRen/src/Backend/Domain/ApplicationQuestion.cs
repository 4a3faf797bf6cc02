/*
 * Persists one language's wording of an application question, tied to a question group by
 * QuestionGroupId, with an answer type id, sort position and active flag.
 */
using System;
using DotNetNuke.ComponentModel.DataAnnotations;

namespace AlteLor.Modules.CyroRen.Backend.Domain
{
    [TableName("SOLRORIX_JLPro_ApplicationQuestion")]
    [PrimaryKey("Id", AutoIncrement = true)]
    public class ApplicationQuestion : DomainObject
    {
        public Guid ApplicationQuestionId { get; set; }
        public Guid QuestionGroupId { get; set; }
        public int AnswerTypeId { get; set; }
        public string LanguageCode { get; set; }
        public string Question { get; set; }
        public int SortOrderId { get; set; }
        public bool IsActive { get; set; }
    }
}
