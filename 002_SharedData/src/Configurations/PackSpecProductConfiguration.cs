/*
 * Hides a PackSpecProduct from ordinary queries unless the row, its PackSpec and its Product all
 * exist and none is deleted; IgnoreQueryFilters lifts this filter.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations;

internal class PackSpecProductConfiguration : BaseEntityConfiguration<PackSpecProduct>
{
    public override void Configure(EntityTypeBuilder<PackSpecProduct> builder)
    {
        base.Configure(builder);

        builder.HasQueryFilter(e => e.IsDeleted == false && e.PackSpec != null && e.PackSpec.IsDeleted == false && e.Product != null && e.Product.IsDeleted == false);
    }
}
