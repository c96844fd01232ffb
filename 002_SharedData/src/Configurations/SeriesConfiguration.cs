/*
 * Maps Series after the base setup, limiting Code to three characters.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations
{
    internal class SeriesConfiguration : BaseEntityConfiguration<Series>
    {
        public override void Configure(EntityTypeBuilder<Series> builder)
        {
            base.Configure(builder);
            // HasMaxLength sizes the column in the schema; EF Core itself does not check the
            // length before saving.
            builder.Property(s => s.Code).HasMaxLength(3);
        }
    }
}
