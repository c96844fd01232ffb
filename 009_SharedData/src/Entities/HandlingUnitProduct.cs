/*
 * Records one product held in a HandlingUnit, with its quantity, unit and factor. BaseQuantity is
 * a separate stored double that is not worked out from Quantity and UOMFactor here.
 */
using System;

namespace Shared.Data.Entities
{
    public class HandlingUnitProduct : BaseDBEntity
    {
        public Guid? HandlingUnitId { get; set; }
        public Guid? ProductId { get; set; }

        public double Quantity { get; set; }
        public Guid? UOMId { get; set; }

        public double UOMFactor { get; set; }
        public double BaseQuantity { get; set; }

        public HandlingUnit HandlingUnit { get; set; }
        public Product Product { get; set; }
        public UOM UOM { get; set; }
    }
}
