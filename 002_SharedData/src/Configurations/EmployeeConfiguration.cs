/*
 * Maps Employee with a required Name, unique keys among rows that are not deleted, and a
 * one-to-one link to a User.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations;

internal class EmployeeConfiguration : BaseEntityConfiguration<Employee>
{
    public override void Configure(EntityTypeBuilder<Employee> builder)
    {
        base.Configure(builder);
        // The filter limits uniqueness to rows with IsDeleted = 0. A deleted employee's Code or
        // UserId can therefore reappear on an active row, but two active rows cannot share one.
        builder.HasIndex(e => e.Code).IsUnique()
            .HasFilter("IsDeleted = 0");
        builder.HasIndex(e => e.UserId).IsUnique()
            .HasFilter("IsDeleted = 0");
        builder.Property(e => e.Name)
            .IsRequired();
        // The foreign key sits on Employee, and deleting the User sets UserId to null.
        builder.HasOne(e => e.User)
            .WithOne()
            .HasForeignKey<Employee>(e => e.UserId)
            .OnDelete(DeleteBehavior.SetNull);
    }
}
