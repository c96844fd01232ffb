/*
 * A product category holding the list of its products.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class ProductCategory : BaseDBEntity
    {
        public List<Product> Products { get; set; }
    }
}
