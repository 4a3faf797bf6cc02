/*
 * Names a question category of a company, with flags for edit mode and for marking it as not
 * deletable.
 */
namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class QuestionCategoryDto : ResourceBaseDto
    {
        public virtual System.Guid CompanyId { get; set; }

        public virtual string CategoryName { get; set; }

        public virtual bool IsEditMode { get; set; }

        public virtual bool IsNotDeletable { get; set; }
    }
}
