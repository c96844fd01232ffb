/*
 * Maps ProductSupplier, linking a product to a supplier, with both keys non-nullable.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations
{
    internal class ProductSupplierConfiguration : BaseEntityConfiguration<ProductSupplier>
    {
        public override void Configure(EntityTypeBuilder<ProductSupplier> builder)
        {
            base.Configure(builder);

            builder.Property(e => e.ProductId).IsRequired();
            builder.Property(e => e.SupplierId).IsRequired();

            // No OnDelete is set, so EF Core's default for a required foreign key applies, and
            // deleting a supplier cascades to these rows.
            builder.HasOne(c => c.Supplier)
                .WithMany()
                .HasForeignKey(c => c.SupplierId);
        }
    }
}
