/*
 * Maps PackSpecMaterial with a required material type stored as text and four product and unit
 * references, none cascading on delete.
 */
using Shared.Data.Entities;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Enums;

namespace Shared.Data.Configurations;

internal class PackSpecMaterialConfiguration : BaseEntityConfiguration<PackSpecMaterial>
{
    public override void Configure(EntityTypeBuilder<PackSpecMaterial> builder)
    {
        base.Configure(builder);

        // Stored as the enum member's name, so renaming a member breaks existing rows; when an
        // inserted row holds the enum's CLR default, EF omits the column and the database default
        // Main applies.
        builder.Property(psm => psm.PackSpecMaterialType)
            .IsRequired()
            .HasDefaultValue(PackSpecMaterialType.Main)
            .HasConversion<string>();

        builder.HasOne(psm => psm.Product)
        .WithMany()
        .HasForeignKey(psm => psm.ProductId)
        .OnDelete(DeleteBehavior.NoAction);

        builder.HasOne(psm => psm.UOM)
        .WithMany()
        .HasForeignKey(psm => psm.UOMId)
        .OnDelete(DeleteBehavior.NoAction);

        builder.HasOne(psm => psm.SeparatorProduct)
        .WithMany()
        .HasForeignKey(psm => psm.SeparatorProductId)
        .OnDelete(DeleteBehavior.NoAction);

        builder.HasOne(psm => psm.SeparatorUOM)
        .WithMany()
        .HasForeignKey(psm => psm.SeparatorUOMId)
        .OnDelete(DeleteBehavior.NoAction);
    }
}
