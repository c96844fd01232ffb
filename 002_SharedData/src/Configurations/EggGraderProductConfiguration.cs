/*
 * Maps EggGraderProduct, requiring its grader, and gives it the mappings that point back to it
 * through EggGraderProductId.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace Shared.Data.Configurations;


internal class EggGraderProductConfiguration : BaseEntityConfiguration<EggGraderProduct>
{
    public override void Configure(EntityTypeBuilder<EggGraderProduct> builder)
    {
        base.Configure(builder);

        builder.Property(egp => egp.EggGraderId)
            .IsRequired();

        // NoAction keeps deleting a product from touching its mappings. The mappings are removed
        // by the cascade from the owning grader instead.
        builder.HasMany(egp => egp.EggGraderProductMappings)
               .WithOne(egpm => egpm.EggGraderProduct)
               .HasForeignKey(egpm => egpm.EggGraderProductId)
               .OnDelete(DeleteBehavior.NoAction);

        
    }
}
