/*
 * Maps PackSpecOperationType with the base settings and makes PackSpecId required, so every
 * operation type row must belong to a pack spec.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations;

internal class PackSpecOperationTypeConfiguration : BaseEntityConfiguration<PackSpecOperationType>
{
    public override void Configure(EntityTypeBuilder<PackSpecOperationType> builder)
    {
        base.Configure(builder);
        builder.Property(psot => psot.PackSpecId)
            .IsRequired();
    }
}
