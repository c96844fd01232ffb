/*
 * Maps PackSpecLevel as the parent of its PackSpecMaterials, each pointing back through
 * PackSpecLevelId; deleting a level that still has materials does not cascade.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations;

internal class PackSpecLevelConfiguration : BaseEntityConfiguration<PackSpecLevel>
{
    public override void Configure(EntityTypeBuilder<PackSpecLevel> builder)
    {
        base.Configure(builder);

        builder.HasMany(ps => ps.PackSpecMaterials)
           .WithOne(psp => psp.PackSpecLevel)
           .HasForeignKey(psp => psp.PackSpecLevelId)
           .OnDelete(DeleteBehavior.NoAction);
    }
}
