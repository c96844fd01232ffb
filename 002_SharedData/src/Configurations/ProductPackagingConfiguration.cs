/*
 * Maps ProductPackaging, a header row that owns packaging lines through their ProductPackagingId.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations
{
    internal class ProductPackagingConfiguration : BaseEntityConfiguration<ProductPackaging>
    {
        public override void Configure(EntityTypeBuilder<ProductPackaging> builder)
        {
            base.Configure(builder);

            builder.Property(p => p.ProductId).IsRequired();

            // The link runs both ways, so lines reach their header through ProductPackaging, and
            // NoAction means a header that still has lines can't be deleted until its lines are
            // removed first.
            builder.HasMany(c => c.ProductPackagingLines)
                    .WithOne(c => c.ProductPackaging)
                    .HasForeignKey(c => c.ProductPackagingId)
                    .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.NoAction);
        }
    }
}
