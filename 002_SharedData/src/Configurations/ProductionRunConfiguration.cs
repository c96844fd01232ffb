/*
 * Maps ProductionRun, the record that joins an origin and a destination location, a lot, an egg
 * grader and a status, and that owns product and supply rows. Links to shared reference data use
 * NoAction, so the database refuses to delete a location, lot, grader or status that a run still
 * uses. The run's own child collections use Cascade, so deleting a run removes them with it.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations
{
    internal class ProductionRunConfiguration : BaseEntityConfiguration<ProductionRun>
    {
        public override void Configure(EntityTypeBuilder<ProductionRun> builder)
        {
            base.Configure(builder);

            // Date and the four reference keys are non-nullable; LotId is not marked, so its
            // nullability follows its property type.
            builder.Property(c => c.Date).IsRequired();
            builder.Property(c => c.OriginLocationId).IsRequired();
            builder.Property(c => c.DestinationLocationId).IsRequired();
            builder.Property(c => c.EggGraderId).IsRequired();
            builder.Property(c => c.ProductionRunStatusId).IsRequired();


            builder.HasOne(c => c.OriginLocation)
                    .WithMany()
                    .HasForeignKey(c => c.OriginLocationId)
                    .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.NoAction);

            builder.HasOne(c => c.DestinationLocation)
                    .WithMany()
                    .HasForeignKey(c => c.DestinationLocationId)
                    .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.NoAction);

            builder.HasOne(c => c.Lot)
                    .WithMany()
                    .HasForeignKey(c => c.LotId)
                    .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.NoAction);

            builder.HasOne(c => c.EggGrader)
                    .WithMany()
                    .HasForeignKey(c => c.EggGraderId)
                    .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.NoAction);

            builder.HasOne(c => c.ProductionRunStatus)
                    .WithMany()
                    .HasForeignKey(c => c.ProductionRunStatusId)
                    .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.NoAction);

            // WithOne() names no navigation, so product rows have no reference back to their run,
            // and Cascade deletes them when the run is deleted.
            builder.HasMany(c => c.ProductionRunProducts)
                    .WithOne()
                    .HasForeignKey(c => c.ProductionRunId)
                    .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade);

            // Supplies follow the same rule as products: they have no back-reference and are
            // deleted with their run.
            builder.HasMany(c => c.ProductionRunSupplies)
                    .WithOne()
                    .HasForeignKey(c => c.ProductionRunId)
                    .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade);
        }
    }
}
