/*
 * Carries a company's job category name in one language, with an edit-mode flag for the view.
 */
namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class JobCategoryDto : ResourceBaseDto
    {
        public virtual System.Guid JobCategoryId { get; set; }

        public virtual System.Guid CompanyId { get; set; }

        public virtual string Category { get; set; }

        public virtual string LanguageCode { get; set; }

        public virtual bool IsEditMode { get; set; }
    }
}
