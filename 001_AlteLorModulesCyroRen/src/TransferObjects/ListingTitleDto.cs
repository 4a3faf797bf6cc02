/*
 * Holds the title of one job listing in one language.
 */
namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class ListingTitleDto : ResourceBaseDto
    {
        public virtual System.Guid JobListingId { get; set; }

        public virtual string LanguageCode { get; set; }

        public virtual string Title { get; set; }
    }
}
