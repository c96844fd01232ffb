/*
 * Maps ProductionRunProduction for Entity Framework Core, adding a many-to-one link to a Document
 * on top of the shared base mapping.
 */
using Shared.Data;
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Shared.Data.Configurations;

internal class ProductionRunProductionConfiguration : BaseEntityConfiguration<ProductionRunProduction>
{
    public override void Configure(EntityTypeBuilder<ProductionRunProduction> builder)
    {
        base.Configure(builder);

        // The empty WithMany() means Document has no collection pointing back to these rows.
        builder.HasOne<Document>(c => c.ProductionOrder)
            .WithMany()
            .HasForeignKey(c => c.ProductionOrderId);
    }
}
