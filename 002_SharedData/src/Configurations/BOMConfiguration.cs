/*
 * Maps a BOM with the base rules, a required status, a default base quantity of 1, and lines that
 * are deleted along with their BOM.
 */
using Microsoft.EntityFrameworkCore;

using Shared.Data.Entities;

namespace Shared.Data.Configurations
{
    class BOMConfiguration : BaseEntityConfiguration<BOM>
    {


        public override void Configure(Microsoft.EntityFrameworkCore.Metadata.Builders.EntityTypeBuilder<BOM> builder)
        {
            base.Configure(builder);
            builder.Property(p => p.ActivityStatusId).IsRequired();
            // If BaseQuantity still holds its CLR default at insert, EF omits it and the database
            // writes 1.
            builder.Property(p => p.BaseQuantity).HasDefaultValue(1);

            builder.HasMany(c => c.Lines)
                .WithOne()
                .HasForeignKey(c => c.BOMId)
                .OnDelete(DeleteBehavior.Cascade);

            builder.HasOne(c => c.ActivityStatus)
            .WithMany()
                .HasForeignKey(c => c.ActivityStatusId)
            .OnDelete(DeleteBehavior.NoAction);

        }

        public BOMConfiguration()
        {
        }
    }
}
