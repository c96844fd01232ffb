/*
 * Maps PackagingMaterialAllocation, which ties a product and unit to a document and to origin and
 * destination locations, storing the movement type as text.
 */
using Data.Entities.Enums;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations;

internal class PackagingMaterialAllocationConfiguration : BaseEntityConfiguration<PackagingMaterialAllocation>
{
    public override void Configure(EntityTypeBuilder<PackagingMaterialAllocation> builder)
    {
        base.Configure(builder);

        // The enum is saved by member name, so renaming a member leaves stored rows unreadable.
        builder.Property(c => c.StockMovementType)
               .IsRequired()
               .HasConversion<string>();

        builder.Property(e => e.DocumentId).IsRequired();
        builder.Property(e => e.ProductId).IsRequired();
        builder.Property(e => e.UOMId).IsRequired();

        builder.HasOne(c => c.Product)
        .WithMany()
        .HasForeignKey(c => c.ProductId)
         .OnDelete(DeleteBehavior.NoAction);

        // Origin and destination are separate references, so each has its own foreign key; neither
        // cascades on delete.
        builder.HasOne(c => c.OriginLocation)
       .WithMany()
       .HasForeignKey(c => c.OriginLocationId)
        .OnDelete(DeleteBehavior.NoAction);

        builder.HasOne(c => c.DestinationLocation)
            .WithMany()
            .HasForeignKey(c => c.DestinationLocationId)
            .OnDelete(DeleteBehavior.NoAction);
    }
}
