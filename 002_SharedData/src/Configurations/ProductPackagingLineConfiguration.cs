/*
 * Maps ProductPackagingLine; each line belongs to one packaging header and points at a product and
 * a unit of measure.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations
{
    internal class ProductPackagingLineConfiguration : BaseEntityConfiguration<ProductPackagingLine>
    {
        public override void Configure(EntityTypeBuilder<ProductPackagingLine> builder)
        {
            base.Configure(builder);

            builder.Property(p => p.ProductPackagingId).IsRequired();

            // UOMId and ProductId get no IsRequired here, so whether they are nullable follows
            // their property types.
            builder.HasOne(c => c.UOM)
                  .WithMany()
                  .HasForeignKey(c => c.UOMId)
                  .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.NoAction);

            // NoAction blocks deleting any product that a packaging line still uses.
            builder.HasOne(c => c.Product)
                  .WithMany()
                  .HasForeignKey(c => c.ProductId)
                  .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.NoAction);
        }
    }
}
