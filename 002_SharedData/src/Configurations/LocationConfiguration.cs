/*
 * Maps Location with a short Code, a required type link and an optional-looking parent link whose
 * inverse is Children, so locations form a tree.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations;

internal class LocationConfiguration : BaseEntityConfiguration<Location>
{
    public override void Configure(EntityTypeBuilder<Location> builder)
    {
        base.Configure(builder);

        builder.Property(l => l.Code).HasMaxLength(10);
        builder.Property(l => l.TypeId).IsRequired();

        builder.HasOne(c => c.Type)
            .WithMany(c => c.Locations)
            .HasForeignKey(c => c.TypeId)
            .OnDelete(DeleteBehavior.NoAction);

        // NoAction stops the database from cascading, so deleting a parent that children still
        // point to is refused.
        builder.HasOne(c => c.Parent)
            .WithMany(c => c.Children)
            .HasForeignKey(c => c.ParentId)
            .OnDelete(DeleteBehavior.NoAction);
    }
}
