/*
 * Maps ProductHandlingUnitTypeMapping, which ties a product to a handling unit type and a unit of
 * measure. After the shared base setup, all three key columns are made non-nullable, and two of
 * them become one-way foreign keys.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations
{
    internal class ProductHandlingUnitTypeMappingConfiguration : BaseEntityConfiguration<ProductHandlingUnitTypeMapping>
    {
        public override void Configure(EntityTypeBuilder<ProductHandlingUnitTypeMapping> builder)
        {
            base.Configure(builder);

            builder.Property(e => e.ProductId).IsRequired();
            builder.Property(e => e.HandlingUnitTypeId).IsRequired();
            builder.Property(e => e.UOMId).IsRequired();

            // With NoAction, the database refuses to delete a unit of measure or handling unit
            // type while any mapping still points at it.
            builder.HasOne(c => c.UOM)
                   .WithMany()
                   .HasForeignKey(c => c.UOMId)
                   .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.NoAction);

            builder.HasOne(c => c.HandlingUnitType)
                   .WithMany()
                   .HasForeignKey(c => c.HandlingUnitTypeId)
                   .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.NoAction);
        }
    }
}
