/*
 * Maps ProductionRunStatus with only the shared base configuration, adding no properties or
 * relationships of its own.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations
{
    internal class ProductionRunStatusConfiguration : BaseEntityConfiguration<ProductionRunStatus>
    {
        public override void Configure(EntityTypeBuilder<ProductionRunStatus> builder)
        {
            base.Configure(builder);
        }
    }
}
