/*
 * Supply entry with id, producer code, infeed type and zones; ZoneString joins zones on every
 * read, so "Z1" and "Z2" show as "Z1, Z2".
 */
using Shared.Data.Models;
using System.Collections.Generic;

namespace Shared.Client.Wpf.Models
{
    public class ProductionSupplyModel
    {
        public required ulong TelvorixId { get; set; }
        public required string EggProducerCode { get; set; }
        public required InfeedType InfeedType { get; set; }
        public required List<string> Zones { get; set; }
        public string ZoneString => string.Join(", ", Zones);
    }
}
