/*
 * Maps Supplier for EF Core. Code and VatNumber are required and capped at 20 characters, Name is
 * required, CAE is capped at 5, each supplier links to a Country, and two child collections hang
 * off each supplier.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Shared.Data.Configurations;

internal class SupplierConfiguration : BaseEntityConfiguration<Supplier>
{
    public override void Configure(EntityTypeBuilder<Supplier> builder)
    {
        base.Configure(builder);
        builder.Property(s => s.Code).HasMaxLength(20).IsRequired();
        builder.Property(s => s.VatNumber).HasMaxLength(20).IsRequired();

        builder.Property(c => c.Name).IsRequired();

        builder.Property(c => c.CAE).HasMaxLength(5);


        // The filter leaves rows whose IsDeleted is not 0 out of the unique index, so their codes
        // can be used again.
        builder.HasIndex(c => c.Code).IsUnique().HasFilter("IsDeleted = 0");

        builder.HasOne<Country>(s => s.Country).WithMany().HasForeignKey(s => s.CountryId);

        // With cascade delete, deleting a supplier also removes its laying-house and product-type
        // rows.
        builder.HasMany(s => s.SupplierLayingHouses).WithOne(slh => slh.Supplier)
            .HasForeignKey(s => s.SupplierId).OnDelete(DeleteBehavior.Cascade);

        builder.HasMany(s => s.SupplierProductTypes).WithOne(slh => slh.Supplier)
            .HasForeignKey(s => s.SupplierId).OnDelete(DeleteBehavior.Cascade);
    }
}
