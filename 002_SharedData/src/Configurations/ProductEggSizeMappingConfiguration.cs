/*
 * Maps ProductEggSizeMapping for EF Core, linking a product to an egg size; after the shared base
 * setup, both key columns are made non-nullable.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations
{
    internal class ProductEggSizeMappingConfiguration : BaseEntityConfiguration<ProductEggSizeMapping>
    {
        public override void Configure(EntityTypeBuilder<ProductEggSizeMapping> builder)
        {
            base.Configure(builder);

            builder.Property(e => e.ProductId).IsRequired();
            builder.Property(e => e.EggSizeId).IsRequired();

            // WithMany() is empty, so an egg size has no collection back to these rows, and
            // NoAction makes the database refuse to delete an egg size that is still referenced.
            builder.HasOne(c => c.EggSize)
                  .WithMany()
                  .HasForeignKey(c => c.EggSizeId)
                  .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.NoAction);
        }
    }
}
