/*
 * Maps ProductionState the same way as the supply status lookup: after the base setup, Code, Name
 * and Color become non-nullable columns.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations
{
    internal class ProductionStateConfiguration : BaseEntityConfiguration<ProductionState>
    {
        public override void Configure(EntityTypeBuilder<ProductionState> builder)
        {
            base.Configure(builder);

            builder.Property(ps => ps.Code).IsRequired();
            builder.Property(ps => ps.Name).IsRequired();
            builder.Property(ps => ps.Color).IsRequired();
        }
    }
}
