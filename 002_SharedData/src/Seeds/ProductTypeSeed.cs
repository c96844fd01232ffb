/*
 * Registers the six fixed product types as EF Core seed data, keyed by the Id constants declared
 * on ProductType, so migrations insert them with stable keys.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Entities;

namespace Shared.Data.Seeds;

internal static class ProductTypeSeed
{
    public static void Seed(ModelBuilder modelBuilder)
    {
        // Only packing material and consumable set IsComponent to true; the other four leave it
        // unset.
        modelBuilder.Entity<ProductType>().HasData(
            new ProductType { Id = ProductType.RawEggId, Code = "rawegg", Name = "Ovo Fresco" },
            new ProductType { Id = ProductType.GradedEggId, Code = "gradedegg", Name = "Ovo Classificado" },
            new ProductType { Id = ProductType.PackagedEggId, Code = "packagedegg", Name = "Ovo Embalado" },
            new ProductType { Id = ProductType.PackingMaterialId, Code = "packingmaterial", IsComponent = true, Name = "Material de Embalamento" },
            new ProductType { Id = ProductType.ByproductId, Code = "byproduct", Name = "Subproduto" },
            new ProductType { Id = ProductType.ConsumableId, Code = "consumable", IsComponent = true, Name = "Consumível" }
        );
    }
}
