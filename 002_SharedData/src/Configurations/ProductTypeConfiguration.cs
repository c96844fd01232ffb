/*
 * Maps ProductType after the base setup, making Name and Code non-nullable columns so a type can't
 * be saved without either value.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations
{
    internal class ProductTypeConfiguration : BaseEntityConfiguration<ProductType>
    {
        public override void Configure(EntityTypeBuilder<ProductType> builder)
        {
            base.Configure(builder);

            builder.Property(e => e.Name).IsRequired();
            builder.Property(e => e.Code).IsRequired();
        }
    }
}
