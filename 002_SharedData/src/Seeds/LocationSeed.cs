/*
 * Seeds one virtual production location as Entity Framework Core seed data; its Id is the
 * Location.ProductionId constant rather than a literal.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore;

namespace Shared.Data.Seeds
{
    static class LocationSeed
    {
        public static void Seed(ModelBuilder modelBuilder)
        {
            // TypeId uses LocationType.WarehouseId, the same constant LocationTypeSeed gives its
            // warehouse row, so the reference resolves to a seeded type. The location has no
            // parent or country, and its text fields are empty strings rather than null.
            modelBuilder.Entity<Location>().HasData(
                new Location
                {
                    Id = Location.ProductionId,
                    Name = "Produção",
                    Code = "PRODUCTION",
                    ParentId = null,
                    TypeId = LocationType.WarehouseId,
                    Active = true,
                    CanReceiveEggs = true,
                    CanStoreFinishedProducts = true,
                    CanSupplyProductionComponents = true,
                    EggProducerCode = string.Empty,
                    PackingCentreCode = string.Empty,
                    Address = string.Empty,
                    City = string.Empty,
                    PostalCode = string.Empty,
                    CountryId = null,
                    IsVirtual = true,
                });
        }
    }
}
