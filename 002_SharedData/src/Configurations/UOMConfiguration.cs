/*
 * Maps UOM rows, each of which must have a CategoryId. The link is paired with UOMCategory.UOMs,
 * so each category's collection holds its rows.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Shared.Data.Configurations;
internal class UOMConfiguration : BaseEntityConfiguration<UOM>
{
    public override void Configure(EntityTypeBuilder<UOM> builder)
    {
        base.Configure(builder);
        builder.Property(u => u.CategoryId).IsRequired();

        builder.HasOne(c => c.Category).WithMany(c => c.UOMs).HasForeignKey(c => c.CategoryId);
    }
}
