using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    /// <summary>
    /// A sellable pack of a product: Quantity units of the product's unit, with its own GTIN.
    /// </summary>
    public class ProductPackaging : BaseDBEntity
    {
        public Guid? ProductId { get; set; }
        public string Name { get; set; } = string.Empty;
        public double Quantity { get; set; }
        public string GTIN { get; set; } = string.Empty;
        public Product Product { get; set; }
        public List<ProductPackagingLine> ProductPackagingLines { get; set; }
    }
}
