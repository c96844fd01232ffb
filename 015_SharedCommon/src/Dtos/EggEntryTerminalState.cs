/*
 * Holds the selected stock levels as a list that starts empty rather than null.
 */
using System.Collections.Generic;
using Shared.Data.Models;

namespace Shared.Common.Dtos
{
    public class EggEntryTerminalState
    {
        public List<StockLevel> SelectedStockLevels { get; set; } = new List<StockLevel>();
    }
}
