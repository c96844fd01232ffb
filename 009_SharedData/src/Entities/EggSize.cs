using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    /// <summary>
    /// Weights in grams; a null MaxWeight leaves the top size open-ended.
    /// </summary>
    public class EggSize : BaseDBEntity
    {
        public string Code { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public double MinWeight { get; set; }
        public double? MaxWeight { get; set; }
        public List<Product> Products { get; set; }
    }
}
