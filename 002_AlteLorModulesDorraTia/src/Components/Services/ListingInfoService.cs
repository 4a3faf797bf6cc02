/*
 * Looks up a listing's info text in one language and returns an empty string when no row matches.
 */
using DotNetNuke.Entities.Modules;
using AlteLor.Modules.DorraTia.Components.Domain;
using System;
using System.Linq;

namespace AlteLor.Modules.DorraTia.Components.Services
{
    public class ListingInfoService
    {
        /// <summary>
        /// Get the JobListing Info text from the database
        /// </summary>
        /// <param name="listingId"></param>
        /// <param name="languageCode"></param>
        public static string GetListinginfo(Guid listingId, string languageCode)
        {
            // Every ListingInfo row is loaded and then scanned in memory. The language match
            // ignores case, so "en-US" matches "en-us".
            var listingInfo = GenericService<ListingInfo>.GetAll().FirstOrDefault(c => c.JobListingId == listingId && string.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase));

            return listingInfo == null ? "" : listingInfo.InfoValue;
        }
    }
}
