/*
 * Maps a row of the HFL_JLPro_JobCategory table to a category name for one company and language
 * code, keyed by Id.
 */
using System;
using DotNetNuke.ComponentModel.DataAnnotations;

namespace AlteLor.Modules.DorraTia.Components.Domain
{
    [TableName("HFL_JLPro_JobCategory")]
    //setup the primary key for table
    [PrimaryKey("Id")]
    public class JobCategory : DomainObject
    {
        public Guid JobCategoryId { get; set; }
        public Guid CompanyId { get; set; }
        public string Category { get; set; }
        public string LanguageCode { get; set; }
    }
}
