/*
 * Maps terminal types, whose Code and Name are required. A code must be unique only among rows
 * whose IsDeleted is 0, so rows with any other value do not block reuse.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Shared.Data.Configurations;
internal class TerminalTypeConfiguration : BaseEntityConfiguration<TerminalType>
{
    public override void Configure(EntityTypeBuilder<TerminalType> builder)
    {
        base.Configure(builder);
        
        builder.Property(tt => tt.Code).IsRequired();
        builder.Property(tt => tt.Name).IsRequired();

        builder.HasIndex(tt => tt.Code).IsUnique().HasFilter("IsDeleted = 0");
    }
}
