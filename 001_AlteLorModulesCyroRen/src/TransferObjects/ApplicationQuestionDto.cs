/*
 * Carries one application question in one language, with its group, answer type id and label, sort
 * position, active and edit-mode flags, and its answers.
 */
using System.Collections.Generic;

namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class ApplicationQuestionDto : ResourceBaseDto
    {
        public virtual System.Guid? ApplicationQuestionId { get; set; }

        public virtual System.Guid QuestionGroupId { get; set; }

        public virtual int AnswerTypeId { get; set; }

        public virtual string LanguageCode { get; set; }

        public virtual string Question { get; set; }

        public virtual int SortOrderId { get; set; }

        public virtual bool IsActive { get; set; }

        public virtual bool IsEditMode { get; set; }

        public virtual string AnswerType { get; set; }

        public virtual int MaxAnswerSortOrder { get; set; }

        /// <summary>
        /// Holds a single answer next to the full list ApplicationAnswers; both are plain settable
        /// references that stay null until set.
        /// </summary>
        public virtual ApplicationAnswerDto ApplicationAnswer { get; set; }

        public virtual List<ApplicationAnswerDto> ApplicationAnswers { get; set; }
    }
}
