/*
 * Maps a product line inside a handling unit and requires the unit, the product and the unit of
 * measure. The link to HandlingUnit is set up in HandlingUnitConfiguration.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations;

internal class HandlingUnitProductConfiguration : BaseEntityConfiguration<HandlingUnitProduct>
{
    public override void Configure(EntityTypeBuilder<HandlingUnitProduct> builder)
    {
        base.Configure(builder);

        builder.Property(l => l.HandlingUnitId)
            .IsRequired();

        builder.Property(l => l.ProductId)
            .IsRequired();

        builder.Property(l => l.UOMId)
              .IsRequired();

        // Products and units of measure get no inverse collections, and deleting them is not
        // cascaded to these rows.
        builder.HasOne(hup => hup.Product)
               .WithMany()
               .HasForeignKey(hup => hup.ProductId)
               .OnDelete(DeleteBehavior.NoAction);

        builder.HasOne(hup => hup.UOM)
               .WithMany()
               .HasForeignKey(hup => hup.UOMId)
               .OnDelete(DeleteBehavior.NoAction);
    }
}
