/*
 * Maps the pairing of an egg grader with an egg production system and requires both keys.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations;


internal class EggGraderProductionSystemMappingConfiguration : BaseEntityConfiguration<EggGraderProductionSystemMapping>
{
    public override void Configure(EntityTypeBuilder<EggGraderProductionSystemMapping> builder)
    {
        base.Configure(builder);

        builder.Property(p => p.EggGraderId)
            .IsRequired();

        builder.Property(p => p.EggProductionSystemId)
            .IsRequired();

        // Production systems get no inverse collection, and deleting one that is still referenced
        // here is neither cascaded nor cleared.
        builder.HasOne(c => c.EggProductionSystem)
            .WithMany()
            .HasForeignKey(c => c.EggProductionSystemId)
            .OnDelete(DeleteBehavior.NoAction);
    }
}
