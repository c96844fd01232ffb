/*
 * Init-only model for one product stock entry: quantity, production and best-before dates,
 * expiration days, and LPN, batch and lot codes that default to empty strings.
 */
namespace Shared.Data.Models;

public  class ProductStockInfo
{
    public Guid ProductId { get; init; } = Guid.Empty;
    public DateTime? ProductionDate { get; init; }
    public int ExpirationDays { get; init; }
    public DateTime? BestBeforeDate { get; init; }
    public double Stock { get; init; }
    public string LPNCode { get; init; } = string.Empty;
    public string BatchNumber { get; init; } = string.Empty;
    public string LotNumber { get; init; } = string.Empty;


}
