/*
 * Maps a BOM line with the base rules, a required owning BOM id, and links to a unit of measure
 * and a product, neither of which cascades.
 */
using Microsoft.EntityFrameworkCore;

using Shared.Data.Entities;

namespace Shared.Data.Configurations
{
    class BOMLineConfiguration : BaseEntityConfiguration<BOMLine>
    {
        public override void Configure(Microsoft.EntityFrameworkCore.Metadata.Builders.EntityTypeBuilder<BOMLine> builder)
        {
            base.Configure(builder);

            builder.Property(p => p.BOMId).IsRequired();

            //One to many relationships
            builder.HasOne(c => c.UOM)
                .WithMany()
                .HasForeignKey(c => c.UOMId)
                .OnDelete(DeleteBehavior.NoAction);

            // With NoAction, a product that a line still uses cannot be deleted, because the
            // database foreign key rejects the delete.
            builder.HasOne(c => c.Product)
                .WithMany()
                .HasForeignKey(c => c.ProductId)
                .OnDelete(DeleteBehavior.NoAction);


        }

        public BOMLineConfiguration()
        {
        }
    }
}
