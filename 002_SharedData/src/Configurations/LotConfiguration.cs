/*
 * Maps Lot with three required foreign keys (LotTypeId, SeriesId, ProductId) and three further
 * references, none cascading on delete, plus two indexes on ProductId.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations;

internal class LotConfiguration : BaseEntityConfiguration<Lot>
{
    public override void Configure(EntityTypeBuilder<Lot> builder)
    {
        base.Configure(builder);

        builder.Property(l => l.LotTypeId).IsRequired();
        builder.Property(l => l.SeriesId).IsRequired();
        builder.Property(l => l.ProductId).IsRequired();

        // Plain non-unique index, so many lots may share one product.
        builder.HasIndex(e => e.ProductId)
            .IsUnique(false);

        // Codes are unique per product only among rows whose IsDeleted is 0; for example, a
        // deleted lot coded L1 does not block a new L1 for that product, and other products may
        // reuse L1 freely.
        builder.HasIndex(e => new { e.ProductId, e.Code })
            .IsUnique()
            .HasFilter("IsDeleted = 0");

        builder.HasOne(l => l.LotType)
            .WithMany()
            .HasForeignKey(l => l.LotTypeId)
            .OnDelete(DeleteBehavior.NoAction);

        builder.HasOne(l => l.Series)
            .WithMany()
            .HasForeignKey(l => l.SeriesId)
            .OnDelete(DeleteBehavior.NoAction);

        builder.HasOne(l => l.Product)
            .WithMany()
            .HasForeignKey(l => l.ProductId)
            .OnDelete(DeleteBehavior.NoAction);

        // These three keys are not marked required here, so whether they may be empty follows
        // their property types.
        builder.HasOne(l => l.EggProductionSystem)
            .WithMany()
            .HasForeignKey(l => l.EggProductionSystemId)
            .OnDelete(DeleteBehavior.NoAction);

        builder.HasOne(l => l.TradeLot)
            .WithMany()
            .HasForeignKey(l => l.TradeLotId)
            .OnDelete(DeleteBehavior.NoAction);

        builder.HasOne(l => l.PackingCenterLocation)
            .WithMany()
            .HasForeignKey(l => l.PackingCenterLocationId)
            .OnDelete(DeleteBehavior.NoAction);
    }
}
