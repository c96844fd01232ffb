/*
 * Ties a product to a handling unit type with a Quantity measured in a UOM; each Id pairs with its
 * navigation property.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class ProductHandlingUnitTypeMapping : BaseDBEntity
    {
        public Guid? ProductId { get; set; }
        public Guid? HandlingUnitTypeId { get; set; }
        public Guid? UOMId { get; set; }
        public double Quantity { get; set; }
        public Product Product { get; set; }
        public HandlingUnitType HandlingUnitType { get; set; }
        public UOM UOM { get; set; }
    }
}
