using Shared.Data.Entities;

namespace Shared.Services;

/// <summary>
/// Builds the lots that documents and production scans attach to their allocations.
/// </summary>
public static class LotHelperService
{
    /// <summary>
    /// A hatchery lot stands for the eggs one producer laid on one day: its code is the producer
    /// code followed by the lay date as yyMMdd, so a lot built again for the same producer, day and
    /// product carries the same code and the document save reuses the stored one. Best before is
    /// the lay date plus the product's expiration days.
    /// </summary>
    public static Lot CreateHatcheryLot(LotType lotType, Series series, Product product, DateTime layDate, EggProductionSystem eggProductionSystem, string eggProducerCode)
    {
        return new Lot
        {
            LotType = lotType,
            LotTypeId = lotType.Id,
            Series = series,
            SeriesId = series.Id,
            Product = product,
            ProductId = product.Id,
            EggProductionSystem = eggProductionSystem,
            EggProductionSystemId = eggProductionSystem.Id,
            EggProducerCode = eggProducerCode,
            LayDate = layDate.Date,
            BestBeforeDate = layDate.Date.AddDays(product.ExpirationDays),
            Code = eggProducerCode + layDate.ToString("yyMMdd"),
        };
    }
}
