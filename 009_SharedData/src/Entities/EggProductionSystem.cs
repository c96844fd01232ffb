using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    /// <summary>
    /// Code is the number the grader and the labels use (0 to 3); 0 is a real value.
    /// </summary>
    public class EggProductionSystem : BaseDBEntity
    {
        public int Code { get; set; }
        public string Name { get; set; } = string.Empty;
        public List<Product> Products { get; set; }
    }
}
