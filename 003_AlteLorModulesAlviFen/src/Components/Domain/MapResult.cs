/*
 * Plain result record, not table-mapped, pairing an area and map id with a listing count.
 */
using System;

namespace AlteLor.Modules.AlviFen.Components.Domain
{
    public class MapResult
    {
        public Guid AreaId { get; set; }

        public string MapId { get; set; }

        public string Name { get; set; }

        public int ListingCount { get; set; }
    }
}
