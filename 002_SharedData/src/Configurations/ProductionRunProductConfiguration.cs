/*
 * Maps ProductionRunProduct, one product line of a production run, with its product, bill of
 * materials, production state and a production order document. The parent run is set up in
 * ProductionRunConfiguration, which cascades deletes down to these rows.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations
{
    internal class ProductionRunProductConfiguration : BaseEntityConfiguration<ProductionRunProduct>
    {
        public override void Configure(EntityTypeBuilder<ProductionRunProduct> builder)
        {
            base.Configure(builder);

            // Run, product, BOM and state keys are non-nullable; ProductionOrderDocumentId is not
            // marked, so its nullability follows its property type.
            builder.Property(e => e.ProductionRunId).IsRequired();
            builder.Property(e => e.ProductId).IsRequired();
            builder.Property(e => e.ProductionStateId).IsRequired();
            builder.Property(e => e.ProductId).IsRequired();
            builder.Property(e => e.BOMId).IsRequired();
            builder.Property(e => e.ProductionStateId).IsRequired();

            // All four references use NoAction, so none of the referenced rows can be deleted
            // while a run product points at them; these rows themselves go away through the run's
            // cascade instead.
            builder.HasOne(c => c.ProductionOrderDocument)
                    .WithMany()
                    .HasForeignKey(c => c.ProductionOrderDocumentId)
                    .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.NoAction);

            builder.HasOne(c => c.Product)
                .WithMany()
                .HasForeignKey(c => c.ProductId)
                .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.NoAction);

            builder.HasOne(c => c.BOM)
                .WithMany()
                .HasForeignKey(c => c.BOMId)
                .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.NoAction);

            builder.HasOne(c => c.ProductionState)
                .WithMany()
                .HasForeignKey(c => c.ProductionStateId)
                .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.NoAction);
        }
    }
}
