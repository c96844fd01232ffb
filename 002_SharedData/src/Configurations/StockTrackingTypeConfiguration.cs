/*
 * Maps StockTrackingType after the base setup, making Name and Code non-nullable so a row can't be
 * saved without either value.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations
{
    internal class StockTrackingTypeConfiguration : BaseEntityConfiguration<StockTrackingType>
    {
        public override void Configure(EntityTypeBuilder<StockTrackingType> builder)
        {
            base.Configure(builder);

            builder.Property(e => e.Name).IsRequired();
            builder.Property(e => e.Code).IsRequired();
        }
    }
}
