/*
 * Holds the info text of one job listing in one language.
 */
namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class ListingInfoDto : ResourceBaseDto
    {
        public virtual System.Guid JobListingId { get; set; }

        public virtual string LanguageCode { get; set; }

        public virtual string InfoValue { get; set; }
    }
}
