/*
 * Seeds the four system location types as Entity Framework Core seed data. Each is marked IsSystem
 * and carries flags for stock, root placement and egg production. Only the building type is a
 * root, only the warehouse type holds stock, and only the egg production site produces eggs.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore;

namespace Shared.Data.Seeds
{
    class LocationTypeSeed
    {
        public static void Seed(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<LocationType>().HasData([
                new LocationType
                {
                    // Three Ids are literals, but the warehouse row uses the
                    // LocationType.WarehouseId constant. The seeded production Location also uses
                    // that constant as its TypeId, so changing it changes which type that location
                    // points to.
                    Id = new Guid("71b83636-68db-4c7f-ad31-975a4858c9f7"),
                    IsSystem = true,
                    HasStock = false,
                    IsRoot = true,
                    ProducesEggs = false,
                    Code = "building",
                    Name = "Edifício"
                },
                new LocationType
                {
                    Id = new Guid("0f550165-5cef-4445-9e76-2eeafe281b15"),
                    IsSystem = true,
                    HasStock = false,
                    IsRoot = false,
                    ProducesEggs = true,
                    Code = "egg_production_site",
                    Name = "Pavilhão Ovos"
                },
                new LocationType
                {
                    Id = LocationType.WarehouseId,
                    IsSystem = true,
                    HasStock = true,
                    IsRoot = false,
                    ProducesEggs = false,
                    Code = "warehouse",
                    Name = "Armazém Stock"
                },
                new LocationType
                {
                    Id = new Guid("1FFE4EBB-001E-4F62-84AE-466665FF6620"),
                    IsSystem = true,
                    HasStock = false,
                    IsRoot = false,
                    ProducesEggs = false,
                    Code = "packing_centre",
                    Name = "Centro de Classificação"
                }]);
        }
    }
}
