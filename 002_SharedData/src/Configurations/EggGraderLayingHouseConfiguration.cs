/*
 * Maps EggGraderLayingHouse, which pairs a grader with a location and requires both keys. The
 * grader side of the pairing is configured in EggGraderConfiguration.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations;

internal class EggGraderLayingHouseConfiguration : BaseEntityConfiguration<EggGraderLayingHouse>
{
    public override void Configure(EntityTypeBuilder<EggGraderLayingHouse> builder)
    {
        base.Configure(builder);

        builder.Property(e => e.EggGraderId)
            .IsRequired();

        builder.Property(e => e.LocationId)
            .IsRequired();

        // No delete behavior is set here, so EF Core's convention for a required relationship
        // applies.
        builder.HasOne(c => c.Location)
           .WithMany()
           .HasForeignKey(c => c.LocationId);
    }
}
