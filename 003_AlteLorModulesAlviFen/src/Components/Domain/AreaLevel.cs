/*
 * Maps one area level row for a company and language: a numeric level plus its display name, via
 * DotNetNuke table annotations.
 */
using System;
using DotNetNuke.ComponentModel.DataAnnotations;

namespace AlteLor.Modules.AlviFen.Components.Domain
{
    [ TableName("SOLRORIX_JLPro_AreaLevel")]
    [ PrimaryKey("Id")]
    public class AreaLevel : DomainObject
    {
        public Guid AreaLevelId { get; set; }
        public Guid CompanyId { get; set; }
        public string LanguageCode { get; set; }
        public int LevelId { get; set; }
        public string AreaLevelName { get; set; }
    }
}
