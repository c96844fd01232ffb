/*
 * Lists one product packed by a PackSpec, with a name. Quantity and TotalQuantity each have their
 * own unit id and UOM reference, so the two amounts may be in different units; neither is derived
 * from the other here.
 */
using System;

namespace Shared.Data.Entities
{
    public class PackSpecProduct : BaseDBEntity
    {
        public Guid? PackSpecId { get; set; }
        public Guid? ProductId { get; set; }
        public double Quantity { get; set; }
        public double TotalQuantity { get; set; }
        public Guid? QuantityUOMId { get; set; }
        public Guid? TotalQuantityUOMId { get; set; }
        public PackSpec PackSpec { get; set; }
        public Product Product { get; set; }
        public string Name { get; set; } = string.Empty;
        public UOM QuantityUOM { get; set; }
        public UOM TotalQuantityUOM { get; set; }
    }
}
