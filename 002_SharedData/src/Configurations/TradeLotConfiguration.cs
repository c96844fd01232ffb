/*
 * Maps TradeLot with the shared base configuration alone; the override only calls base.Configure.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Shared.Data.Configurations;
internal class TradeLotConfiguration : BaseEntityConfiguration<TradeLot>
{
    public override void Configure(EntityTypeBuilder<TradeLot> builder)
    {
        base.Configure(builder);
    }
}
