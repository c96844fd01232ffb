/*
 * Seeds the three stock tracking modes, none, by quantity and by lot, as EF Core HasData rows with
 * hard-coded GUIDs, so each migrated database gets the same keys and codes.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Entities;

namespace Shared.Data.Seeds;

internal class StockTrackingTypeSeed
{
    public static void Seed(ModelBuilder modelBuilder)
    {
        // Stock Tracking Type
        modelBuilder.Entity<StockTrackingType>().HasData(
            new StockTrackingType { Id = Guid.Parse("D7941425-0836-4613-A9A5-C8F676B26B16"), Code = "none", Name = "Sem controlo" },
            new StockTrackingType { Id = Guid.Parse("B850AB42-E99C-4A5B-B5A5-6B9D330D085B"), Code = "quantity", Name = "Por quantidade" },
            new StockTrackingType { Id = Guid.Parse("7F162576-0291-499B-B893-C90D45C52B16"), Code = "lot", Name = "Por lote" });
    }
}
