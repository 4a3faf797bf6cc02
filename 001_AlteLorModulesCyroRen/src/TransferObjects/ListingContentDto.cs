/*
 * Holds the content text of one listing category for one job listing in one language.
 */
namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class ListingContentDto : ResourceBaseDto
    {
        public virtual System.Guid JobListingId { get; set; }

        public virtual System.Guid ListingCategoryId { get; set; }

        public virtual string LanguageCode { get; set; }

        public virtual string ContentValue { get; set; }
    }
}
