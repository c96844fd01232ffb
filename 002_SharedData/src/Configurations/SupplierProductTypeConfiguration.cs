/*
 * Maps the join between a supplier and a product type. Both keys are required, and ProductType is
 * linked one way, with no collection leading back to these rows.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Shared.Data.Configurations;
internal class SupplierProductTypeConfiguration : BaseEntityConfiguration<SupplierProductType>
{
    public override void Configure(EntityTypeBuilder<SupplierProductType> builder)
    {
        base.Configure(builder);
        builder.Property(spt => spt.SupplierId).IsRequired();
        builder.Property(spt => spt.ProductTypeId).IsRequired();

        builder.HasOne<ProductType>(c => c.ProductType).WithMany().HasForeignKey(c=>c.ProductTypeId);
    }
}
