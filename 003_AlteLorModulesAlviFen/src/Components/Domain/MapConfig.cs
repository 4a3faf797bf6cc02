/*
 * Maps a per-portal map entry: a numeric map type, a string map id, a name and an optional area
 * Guid.
 */
using System;
using DotNetNuke.ComponentModel.DataAnnotations;

namespace AlteLor.Modules.AlviFen.Components.Domain
{
    [ TableName("HFL_JLPro_MapConfig")]
    [ PrimaryKey("Id")]
    public class MapConfig : DomainObject
    {
        public int PortalId { get; set; }

        public int MapTypeId { get; set; }

        public string MapId { get; set; }

        public string Name { get; set; }

        public Guid? AreaId { get; set; }
    }
}
