/*
 * Maps Driver with a required Name and links to a Vehicle and an Employee, neither of which gets
 * an inverse collection.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Shared.Data.Configurations;

internal class DriverConfiguration : BaseEntityConfiguration<Driver>
{
    public override void Configure(EntityTypeBuilder<Driver> builder)
    {
        base.Configure(builder);

        builder.Property(d => d.Name)
           .IsRequired();

        // NoAction means that deleting a referenced vehicle or employee neither deletes the driver
        // nor clears its key.
        builder.HasOne(d => d.Vehicle)
            .WithMany()
            .HasForeignKey(d => d.VehicleId)
            .OnDelete(DeleteBehavior.NoAction);

        builder.HasOne(d => d.Employee)
            .WithMany()
            .HasForeignKey(d => d.EmployeeId)
            .OnDelete(DeleteBehavior.NoAction);
    }
}
