/*
 * Maps vehicles. LicensePlate (up to 20 characters) and Model (up to 200) are required, and a
 * plate may repeat only among rows whose IsDeleted is not 0.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Shared.Data.Configurations;
internal class VehicleConfiguration : BaseEntityConfiguration<Vehicle>
{
    public override void Configure(EntityTypeBuilder<Vehicle> builder)
    {
        base.Configure(builder);
        builder.Property(v => v.LicensePlate).HasMaxLength(20).IsRequired();
        builder.Property(v => v.Model).HasMaxLength(200).IsRequired();

        builder.HasIndex(v => v.LicensePlate).IsUnique().HasFilter("IsDeleted = 0");
    }
}
