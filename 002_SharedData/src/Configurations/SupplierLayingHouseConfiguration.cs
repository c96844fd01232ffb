/*
 * Maps a supplier's laying-house row, which needs a SupplierId and an EggProducerCode of up to 10
 * characters; SupplierConfiguration sets up the link to the supplier.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Shared.Data.Configurations;
internal class SupplierLayingHouseConfiguration : BaseEntityConfiguration<SupplierLayingHouse>
{
    public override void Configure(EntityTypeBuilder<SupplierLayingHouse> builder)
    {
        base.Configure(builder);
        builder.Property(l => l.SupplierId).IsRequired();
        builder.Property(l => l.EggProducerCode).HasMaxLength(10).IsRequired();
    }
}
