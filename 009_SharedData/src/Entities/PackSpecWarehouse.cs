/*
 * Join row linking a PackSpec to a Location, filling PackSpec.PackSpecWarehouses.
 */
using System;

namespace Shared.Data.Entities
{
    public class PackSpecWarehouse : BaseDBEntity
    {
        public Guid? PackSpecId { get; set; }
        public Guid? LocationId { get; set; }
        public PackSpec PackSpec { get; set; }
        public Location Location { get; set; }
    }
}
