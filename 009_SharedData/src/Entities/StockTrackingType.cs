using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    /// <summary>
    /// Code is none, quantity or lot.
    /// </summary>
    public class StockTrackingType : BaseDBEntity
    {
        public string Code { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
    }
}
