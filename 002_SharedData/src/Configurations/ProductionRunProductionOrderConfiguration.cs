/*
 * Maps ProductionRunProductionOrder after the base setup, adding only a one-way link to a
 * production order.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations
{
    internal class ProductionRunProductionOrderConfiguration : BaseEntityConfiguration<ProductionRunProductionOrder>
    {
        public override void Configure(EntityTypeBuilder<ProductionRunProductionOrder> builder)
        {
            base.Configure(builder);

            // No OnDelete is given, so EF Core picks the delete rule from whether
            // ProductionOrderId is nullable: Cascade if it is not, ClientSetNull if it is.
            builder.HasOne(c => c.ProductionOrder)
                .WithMany()
                .HasForeignKey(c => c.ProductionOrderId);
        }
    }
}
