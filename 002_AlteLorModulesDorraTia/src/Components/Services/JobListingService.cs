using AlteLor.Modules.DorraTia.Components.Domain;
using System.Collections.Generic;

namespace AlteLor.Modules.DorraTia.Components.Services
{
    public class JobListingService
    {
        /// <summary>
        /// Get all JobListings by a certain language code - its returns the JobListing-title in the given language
        /// </summary>
        /// <param name="languageCode"></param>
        /// <returns></returns>
        public static IEnumerable<JobListing> GetAll(string languageCode)
        {
            IEnumerable<JobListing> allListings = GenericService<JobListing>.GetAll();

            foreach (var listing in allListings)
            {
                listing.Title = ListingTitleService.GetListingTitle(listing.Id, languageCode);
                listing.Info = ListingInfoService.GetListinginfo(listing.Id, languageCode);
                listing.Area = AreaService.GetArea(listing.AreaId, languageCode);
                listing.Category = JobCategoryService.GetJobCategory(listing.JobCategoryId, languageCode);
            }

            return allListings;
        }
    }
}
