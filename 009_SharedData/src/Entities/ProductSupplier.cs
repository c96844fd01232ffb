/*
 * Links a product to a supplier, with the GTIN that supplier uses for it; both keys have
 * navigations.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class ProductSupplier : BaseDBEntity
    {
        public Guid? ProductId { get; set; }
        public Guid? SupplierId { get; set; }
        public string GTIN { get; set; } = string.Empty;
        public Product Product { get; set; }
        public Supplier Supplier { get; set; }
    }
}
