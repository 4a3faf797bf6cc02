/*
 * Maps a row of HFL_JLPro_ListingInfo that holds one language's info text for a job listing,
 * linked by JobListingId and LanguageCode.
 */
using System;
using DotNetNuke.ComponentModel.DataAnnotations;

namespace AlteLor.Modules.DorraTia.Components.Domain
{
    [TableName("HFL_JLPro_ListingInfo")]
    //setup the primary key for table
    [PrimaryKey("Id")]
    public class ListingInfo : DomainObject
    {
        public Guid JobListingId { get; set; }
        public string LanguageCode { get; set; }
        public string InfoValue { get; set; }
    }
}
