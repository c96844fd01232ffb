/*
 * Maps LotType on top of the base configuration, requiring both Code and Name so neither column
 * accepts null.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations;

internal class LotTypeConfiguration : BaseEntityConfiguration<LotType>
{
    public override void Configure(EntityTypeBuilder<LotType> builder)
    {
        base.Configure(builder);

        builder.Property(l => l.Code).IsRequired();
        builder.Property(l => l.Name).IsRequired();
    }
}
