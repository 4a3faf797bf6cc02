/*
 * Names a language a company uses, by display name and code, with an edit-mode flag.
 */
namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class LanguageDto : ResourceBaseDto
    {
        public virtual System.Guid CompanyId { get; set; }

        public virtual string LanguageName { get; set; }

        public virtual string LanguageCode { get; set; }

        public virtual bool IsEditMode { get; set; }
    }
}
