/*
 * Persists one language's version of an answer option to an application question, linked by
 * ApplicationQuestionId, with a rating, a sort position and an active flag; candidate answers
 * point to it through ApplicationAnswerId.
 */
using System;
using DotNetNuke.ComponentModel.DataAnnotations;

namespace AlteLor.Modules.CyroRen.Backend.Domain
{
    [TableName("SOLRORIX_JLPro_ApplicationAnswer")]
    [PrimaryKey("Id", AutoIncrement = true)]
    public class ApplicationAnswer : DomainObject
    {
        public Guid ApplicationAnswerId { get; set; }
        public Guid ApplicationQuestionId { get; set; }
        public string LanguageCode { get; set; }
        public string Answer { get; set; }
        public int Rating { get; set; }
        public int SortOrderId { get; set; }
        public bool IsActive { get; set; }
    }
}
