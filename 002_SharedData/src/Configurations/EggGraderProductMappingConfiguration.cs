/*
 * Marks the grader-product key and the product key of EggGraderProductMapping as required. Its
 * relations to EggGrader and EggGraderProduct are configured on those entities' sides.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;
    
namespace Shared.Data.Configurations;

internal class EggGraderProductMappingConfiguration : BaseEntityConfiguration<EggGraderProductMapping>
{
    public override void Configure(EntityTypeBuilder<EggGraderProductMapping> builder)
    {
        base.Configure(builder);

        builder.Property(p => p.EggGraderProductId)
            .IsRequired();

        builder.Property(p => p.ProductId)
            .IsRequired();
    }
}
