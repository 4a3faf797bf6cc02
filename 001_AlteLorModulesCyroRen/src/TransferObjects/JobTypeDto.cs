/*
 * Carries a company's job type label in one language, with an edit-mode flag for the view.
 */
namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class JobTypeDto : ResourceBaseDto
    {
        public virtual System.Guid JobTypeId { get; set; }

        public virtual System.Guid CompanyId { get; set; }

        public virtual string JobTypeValue { get; set; }

        public virtual string LanguageCode { get; set; }

        public virtual bool IsEditMode { get; set; }
    }
}
