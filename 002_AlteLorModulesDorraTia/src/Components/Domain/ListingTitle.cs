/*
 * Maps a row of HFL_JLPro_ListingTitle that holds one language's title for a job listing, linked
 * by JobListingId and LanguageCode.
 */
using System;
using DotNetNuke.ComponentModel.DataAnnotations;

namespace AlteLor.Modules.DorraTia.Components.Domain
{
    [TableName("HFL_JLPro_ListingTitle")]
    //setup the primary key for table
    [PrimaryKey("Id")]
    public class ListingTitle : DomainObject
    {
        public Guid JobListingId { get; set; }
        public string LanguageCode { get; set; }
        public string Title { get; set; }
    }
}
