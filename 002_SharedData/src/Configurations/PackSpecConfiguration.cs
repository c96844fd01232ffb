/*
 * Maps PackSpec as the parent of four child collections, operation types, products, levels and
 * warehouses, each linked back by PackSpecId, and keeps Code unique among non-deleted rows.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations;

internal class PackSpecConfiguration : BaseEntityConfiguration<PackSpec>
{
    public override void Configure(EntityTypeBuilder<PackSpec> builder)
    {
        base.Configure(builder);

        // The filter lets a code be reused once the earlier pack spec has IsDeleted set to 1.
        builder.HasIndex(e => e.Code)
               .IsUnique()
               .HasFilter("IsDeleted = 0");

        // NoAction on all four links means removing a pack spec that still has child rows is
        // refused rather than cascading.
        builder.HasMany(ps => ps.PackSpecOperationTypes)
            .WithOne(psp => psp.PackSpec)
            .HasForeignKey(psp => psp.PackSpecId)
            .OnDelete(DeleteBehavior.NoAction);

        builder.HasMany(ps => ps.PackSpecProducts)
            .WithOne(psp => psp.PackSpec)
            .HasForeignKey(psp => psp.PackSpecId)
            .OnDelete(DeleteBehavior.NoAction);

        builder.HasMany(ps => ps.PackSpecLevels)
            .WithOne(psp => psp.PackSpec)
            .HasForeignKey(psp => psp.PackSpecId)
            .OnDelete(DeleteBehavior.NoAction);

        builder.HasMany(ps => ps.PackSpecWarehouses)
            .WithOne(psp => psp.PackSpec)
            .HasForeignKey(psp => psp.PackSpecId)
            .OnDelete(DeleteBehavior.NoAction);
    }
}
