/*
 * Maps customers: a required code, VAT number and name with length limits, a code that is unique
 * among rows not soft-deleted, a country link, and shipping addresses removed with their customer.
 */
using Microsoft.EntityFrameworkCore;

using Shared.Data.Entities;

namespace Shared.Data.Configurations;

class CustomerConfiguration : BaseEntityConfiguration<Customer>
{
    public override void Configure(Microsoft.EntityFrameworkCore.Metadata.Builders.EntityTypeBuilder<Customer> builder)
    {
        base.Configure(builder);
        //code must be unique
        builder.Property(c => c.Code).HasMaxLength(20).IsRequired();
        builder.Property(c => c.VatNumber).HasMaxLength(20).IsRequired();
        builder.Property(c => c.Name).IsRequired();
        builder.Property(c => c.CAE).HasMaxLength(5);


        // The filter leaves deleted rows out of the index, so a new customer may reuse code C001
        // after the old C001 is soft-deleted.
        builder.HasIndex(c => c.Code).IsUnique().HasFilter("IsDeleted = 0");

        //One to many relationships

        builder.HasOne(c => c.Country)
            .WithMany()
            .HasForeignKey(c => c.CountryId)
            .OnDelete(DeleteBehavior.NoAction);

        builder.HasMany(c => c.CustomerShippingAddresses)
            .WithOne(csa => csa.Customer)
            .HasForeignKey(c => c.CustomerId)
            .OnDelete(DeleteBehavior.Cascade);


    }
}
