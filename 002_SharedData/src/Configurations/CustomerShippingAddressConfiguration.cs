/*
 * Maps a customer's shipping addresses: each needs a CustomerId, whose relationship and cascade
 * are set in the customer configuration, and points to a country without cascading.
 */
using Microsoft.EntityFrameworkCore;

using Shared.Data.Entities;

namespace Shared.Data.Configurations
{
    class CustomerShippingAddressConfiguration : BaseEntityConfiguration<CustomerShippingAddress>
    {
        public override void Configure(Microsoft.EntityFrameworkCore.Metadata.Builders.EntityTypeBuilder<CustomerShippingAddress> builder)
        {
            base.Configure(builder);
            builder.Property(l => l.CustomerId).IsRequired();

            builder.HasOne(c => c.Country)
                .WithMany()
                .HasForeignKey(c => c.CountryId)
                .OnDelete(DeleteBehavior.NoAction);


        }

        public CustomerShippingAddressConfiguration()
        {
        }
    }
}
