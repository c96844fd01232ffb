/*
 * Links a supplier to a product type, both by key and by navigation property.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class SupplierProductType : BaseDBEntity
    {
        public Guid? SupplierId { get; set; }
        public Guid? ProductTypeId { get; set; }
        public Supplier Supplier { get; set; }
        public ProductType ProductType { get; set; }
    }
}
