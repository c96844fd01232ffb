/*
 * One line of a product packaging: a Quantity of a product in a unit, each Id paired with the
 * navigation property named after it.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class ProductPackagingLine : BaseDBEntity
    {
        public Guid? ProductPackagingId { get; set; }
        public Guid? ProductId { get; set; }
        public double Quantity { get; set; }
        public Guid? UOMId { get; set; }
        public ProductPackaging ProductPackaging { get; set; }
        public Product Product { get; set; }
        public UOM UOM { get; set; }
    }
}
