/*
 * Maps one area row, with its level and optional parent area, through DotNetNuke table
 * annotations.
 */
using System;
using DotNetNuke.ComponentModel.DataAnnotations;

namespace AlteLor.Modules.AlviFen.Components.Domain
{
    [ TableName("SOLRORIX_JLPro_Area")]
    [ PrimaryKey("Id")]
    public class Area : DomainObject
    {
        public Guid AreaId { get; set; }
        public Guid AreaLevelId { get; set; }
        public Guid? ParentId { get; set; }
        public string LanguageCode { get; set; }
        public string AreaName { get; set; }

        /// <summary>
        /// Not a table column, so the level name is only set in memory by whoever loads the area.
        /// </summary>
        [IgnoreColumn]
        public string AreaLevelName { get; set; }
    }
}
