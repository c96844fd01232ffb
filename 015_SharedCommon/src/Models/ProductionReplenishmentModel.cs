/*
 * Holds one product a production run needs, its required quantity against available stock, and the
 * stock-level lines behind it.
 */
using Shared.Data.Entities;

namespace Shared.Common.Models;

public class ProductionReplenishmentModel
{
    public required Product Product { get; set; }

    public required double Quantity { get; set; }

    public required double Stock { get; set; }

    public required bool IsRequired { get; set; }

    public List<ProductionReplenishmentLineModel> Lines = [];

    public string Name => Product?.Name ?? string.Empty;
}
