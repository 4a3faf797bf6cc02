/*
 * Holds a company's general listing text in one language, with an edit-mode flag.
 */
namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class ListingGeneralInfoDto : ResourceBaseDto
    {
        public virtual System.Guid CompanyId { get; set; }

        public virtual string GeneralInfo { get; set; }

        public virtual string LanguageCode { get; set; }

        public virtual bool IsEditMode { get; set; }
    }
}
