/*
 * Represents one stock level that can cover a replenishment entry, with fallbacks when no stock
 * level is set.
 */
using Shared.Data.Models;

namespace Shared.Common.Models;

public class ProductionReplenishmentLineModel
{
    public required ProductionReplenishmentModel Parent { get; set; }

    public StockLevel? StockLevel { get; set; }

    /// <summary>
    /// With no StockLevel, Name is a fixed Portuguese placeholder and Quantity is 0.
    /// </summary>
    public string Name => StockLevel?.Name ?? "Sem stock Disponível";

    public double Quantity => StockLevel?.Quantity ?? 0;
}
