using DotNetNuke.Entities.Modules;
using AlteLor.Modules.DorraTia.Components.Domain;
using System;
using System.Linq;

namespace AlteLor.Modules.DorraTia.Components.Services
{
    public class ListingTitleService 
    {
        /// <summary>
        /// Get the JobListing title text from the database
        /// </summary>
        /// <param name="listingId"></param>
        /// <param name="languageCode"></param>
        public static string GetListingTitle(Guid listingId, string languageCode)
        {
            var listingTitle = GenericService<ListingTitle>.GetAll().FirstOrDefault(c => c.JobListingId == listingId && string.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase));

            return listingTitle == null ? "" : listingTitle.Title;
        }


        /// <summary>
        /// Checks if a language is available in the listing
        /// </summary>
        /// <param name="languageCode"></param>
        public static bool LanguageAvailable(string languageCode)
        {
            return GenericService<ListingTitle>.GetAll().Any(c => c.LanguageCode == languageCode);
        }

    }
}
