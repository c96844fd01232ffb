/*
 * Maps ProductionRunSupplyStatus, a lookup whose Code, Name and Color must all be present; after
 * the base setup, the three columns are made non-nullable.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations
{
    internal class ProductionRunSupplyStatusConfiguration : BaseEntityConfiguration<ProductionRunSupplyStatus>
    {
        public override void Configure(EntityTypeBuilder<ProductionRunSupplyStatus> builder)
        {
            base.Configure(builder);

            builder.Property(ps => ps.Code).IsRequired();
            builder.Property(ps => ps.Name).IsRequired();
            builder.Property(ps => ps.Color).IsRequired();
        }
    }
}
