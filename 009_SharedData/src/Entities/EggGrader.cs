/*
 * Configures one egg grader. It holds a code and name, import and export paths as plain strings, a
 * machine number, track and lane counts, an accumulator flag, and its type and location. Its lists
 * hold linked laying houses, grader products and product mappings.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class EggGrader : BaseDBEntity
    {
        public string Code { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string ImportPath { get; set; } = string.Empty;
        public string ExportPath { get; set; } = string.Empty;

        public ulong MachineNumber { get; set; }
        /// <summary>
        /// TrackGroupLaneMappingStr is kept as one raw string. Nothing here parses it or checks it
        /// against NumTracks and NumLanes.
        /// </summary>
        public string TrackGroupLaneMappingStr { get; set; } = string.Empty;
        public bool HasAccumulator { get; set; }
        public int NumTracks { get; set; }
        public int NumLanes { get; set; }
        public Guid? EggGraderTypeId { get; set; }
        public Guid? LocationId { get; set; }


        public EggGraderType EggGraderType { get; set; }
        public Location Location { get; set; }

        public List<EggGraderLayingHouse> LayingHouses { get; set; }
        public List<EggGraderProduct> EggGraderProducts { get; set; }
        public List<EggGraderProductMapping> EggGraderProductMappings { get; set; }
    }
}
