/*
 * Carries a company's listing category name in one language, with its sort position and an
 * edit-mode flag.
 */
namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class ListingCategoryDto : ResourceBaseDto
    {
        public virtual System.Guid ListingCategoryId { get; set; }

        public virtual System.Guid CompanyId { get; set; }

        public virtual string Category { get; set; }

        public virtual string LanguageCode { get; set; }

        public virtual int SortOrderId { get; set; }

        public virtual bool IsEditMode { get; set; }
    }
}
