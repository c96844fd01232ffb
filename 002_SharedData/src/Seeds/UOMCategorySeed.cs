/*
 * Seeds four unit-of-measure categories that UOM rows point to through CategoryId. In UOMSeed,
 * only the Unidade category receives units, so the other three start with none.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore;

namespace Shared.Data.Seeds
{
    /// <summary>
    /// The class is internal, so only code in this assembly can call Seed.
    /// </summary>
    internal class UOMCategorySeed
    {
        public static void Seed(ModelBuilder modelBuilder)
        {
            // UOMSeed refers to these Ids by literal value, so changing one here needs the same
            // change there.
            modelBuilder.Entity<UOMCategory>().HasData(
                new UOMCategory
                {
                    Id = Guid.Parse("56151cc1-17d6-4ff6-8479-11dc57729551"),
                    Name = "Unidade"
                },
                new UOMCategory
                {
                    Id = Guid.Parse("9ccd3d01-f8f1-439e-af97-ec0ef3dbddb4"),
                    Name = "Comprimento"
                },
                new UOMCategory
                {
                    Id = Guid.Parse("1F03779B-6231-4804-9C1E-B1425F84A273"),
                    Name = "Peso"
                },
                new UOMCategory
                {
                    Id = Guid.Parse("79585997-A988-46CC-807E-9967BB800443"),
                    Name = "Volume"
                }
            );
        }
    }
}
