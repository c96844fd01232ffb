/*
 * Maps HandlingUnit, requiring a handling unit type and a series, and makes it the parent of the
 * HandlingUnitProduct rows that carry its HandlingUnitId.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations;

internal class HandlingUnitConfiguration : BaseEntityConfiguration<HandlingUnit>
{
    public override void Configure(EntityTypeBuilder<HandlingUnit> builder)
    {
        base.Configure(builder);

        builder.Property(p => p.HandlingUnitTypeId)
            .IsRequired();

        builder.Property(p => p.SeriesId)
            .IsRequired();

        // Type and series get no inverse collections. Deleting one that units still reference is
        // not cascaded to the units.
        builder.HasOne(c => c.HandlingUnitType)
            .WithMany()
            .HasForeignKey(c => c.HandlingUnitTypeId)
            .OnDelete(DeleteBehavior.NoAction);

        builder.HasOne(c => c.Series)
            .WithMany()
            .HasForeignKey(c => c.SeriesId)
            .OnDelete(DeleteBehavior.NoAction);

        // Deleting a handling unit does not cascade to its product rows.
        builder.HasMany(hu => hu.HandlingUnitProducts)
                .WithOne(hup => hup.HandlingUnit)
                .HasForeignKey(hup => hup.HandlingUnitId)
                .OnDelete(DeleteBehavior.NoAction);
    }
}
