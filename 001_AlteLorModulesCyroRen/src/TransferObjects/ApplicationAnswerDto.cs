/*
 * Carries one answer to an application question in one language, with its rating, sort position
 * and active flag, between the service and the API.
 */
namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class ApplicationAnswerDto : ResourceBaseDto
    {
        public virtual System.Guid? ApplicationAnswerId { get; set; }

        public virtual System.Guid ApplicationQuestionId { get; set; }

        public virtual string LanguageCode { get; set; }

        public virtual string Answer { get; set; }

        public virtual int Rating { get; set; }

        public virtual int SortOrderId { get; set; }

        public virtual bool IsActive { get; set; }
    }
}
