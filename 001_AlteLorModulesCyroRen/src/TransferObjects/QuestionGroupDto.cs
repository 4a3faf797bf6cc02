/*
 * Carries a group of application questions in one language under a question category, with its
 * sort position and active flag; its own id is nullable.
 */
namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class QuestionGroupDto : ResourceBaseDto
    {
        public virtual System.Guid? QuestionGroupId { get; set; }

        public virtual System.Guid QuestionCategoryId { get; set; }

        public virtual string LanguageCode { get; set; }

        public virtual string GroupName { get; set; }

        public virtual int SortOrderId { get; set; }

        public virtual bool IsActive { get; set; }
    }
}
