/*
 * Maps users whose PinCode is capped at 6 characters. No two rows whose IsDeleted is 0 may share a
 * PinCode.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Shared.Data.Configurations;
internal class UserConfiguration : BaseEntityConfiguration<User>
{
    public override void Configure(EntityTypeBuilder<User> builder)
    {
        base.Configure(builder);
        builder.Property(e => e.PinCode).HasMaxLength(6);
        builder.HasIndex(e => e.PinCode).IsUnique().HasFilter("IsDeleted = 0");
    }
}
