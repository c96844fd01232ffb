/*
 * Pairs a product, by ProductId, with an egg size, loaded through EggSize.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class ProductEggSizeMapping : BaseDBEntity
    {
        public Guid? ProductId { get; set; }
        public Guid? EggSizeId { get; set; }
        public EggSize EggSize { get; set; }
    }
}
