/*
 * Applies only the base entity configuration to PackSpecWarehouse; the override adds no mapping
 * rules of its own.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations;

internal class PackSpecWarehouseConfiguration : BaseEntityConfiguration<PackSpecWarehouse>
{
    public override void Configure(EntityTypeBuilder<PackSpecWarehouse> builder)
    {
        base.Configure(builder);
    }
}
