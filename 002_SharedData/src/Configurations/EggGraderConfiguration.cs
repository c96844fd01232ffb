/*
 * Maps EggGrader, requiring its grader type and location, and makes it the parent of its laying
 * houses, products and product mappings.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;


namespace Shared.Data.Configurations;


internal class EggGraderConfiguration : BaseEntityConfiguration<EggGrader>
{
    public override void Configure(EntityTypeBuilder<EggGrader> builder)
    {
        base.Configure(builder);

        builder.Property(p => p.EggGraderTypeId)
       .IsRequired();

        builder.Property(p => p.LocationId)
            .IsRequired();

        // Deleting a grader type or a location that graders still reference is not cascaded to the
        // graders.
        builder.HasOne(c => c.EggGraderType)
            .WithMany()
            .HasForeignKey(c => c.EggGraderTypeId)
            .OnDelete(DeleteBehavior.NoAction);

        builder.HasOne(c => c.Location)
            .WithMany()
            .HasForeignKey(c => c.LocationId)
            .OnDelete(DeleteBehavior.NoAction);

        // Deleting a grader cascades to all three child collections. Mappings are also linked
        // through EggGraderProduct, whose own relation to them is NoAction, so deleting a product
        // on its own leaves its mappings in place; they go only through the grader's cascade.
        builder.HasMany(c => c.LayingHouses)
          .WithOne(c => c.EggGrader)
          .HasForeignKey(c => c.EggGraderId)
          .OnDelete(DeleteBehavior.Cascade);

        builder.HasMany(c => c.EggGraderProducts)
            .WithOne(c => c.EggGrader)
            .HasForeignKey(c => c.EggGraderId)
            .OnDelete(DeleteBehavior.Cascade);

        builder.HasMany(c => c.EggGraderProductMappings)
            .WithOne(c => c.EggGrader)
            .HasForeignKey(c => c.EggGraderId)
            .OnDelete(DeleteBehavior.Cascade);
    }
}
