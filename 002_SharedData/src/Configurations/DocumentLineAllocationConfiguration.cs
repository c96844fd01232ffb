/*
 * Maps allocations of a document line. The document, line, product and unit of measure ids are
 * required, and the allocation links to a product, a packaging, and origin and destination
 * locations and handling units, none of which cascades on delete.
 */
using Shared.Data.Entities;

namespace Shared.Data.Configurations
{
    class DocumentLineAllocationConfiguration : BaseEntityConfiguration<DocumentLineAllocation>
    {
        public override void Configure(Microsoft.EntityFrameworkCore.Metadata.Builders.EntityTypeBuilder<DocumentLineAllocation> builder)
        {
            base.Configure(builder);

            // The Document navigation and its foreign key are wired from the document side in the
            // document configuration; here the code only requires that the id is set.
            builder.Property(e => e.DocumentId).IsRequired();
            builder.Property(e => e.DocumentLineId).IsRequired();
            builder.Property(e => e.ProductId).IsRequired();
            builder.Property(e => e.UOMId).IsRequired();

            builder.HasOne(c => c.Product)
               .WithMany()
               .HasForeignKey(c => c.ProductId)
               .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.NoAction);

            builder.HasOne(c => c.ProductPackaging)
             .WithMany()
             .HasForeignKey(c => c.ProductPackagingId)
             .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.NoAction);

            builder.HasOne(c => c.OriginLocation)
            .WithMany()
            .HasForeignKey(c => c.OriginLocationId)
            .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.NoAction);

            builder.HasOne(c => c.DestinationLocation)
            .WithMany()
            .HasForeignKey(c => c.DestinationLocationId)
            .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.NoAction);

            // Origin and destination handling units are separate relationships, each with its own
            // foreign key, and a unit referenced by either one cannot be deleted.
            builder.HasOne(c => c.OriginHandlingUnit)
              .WithMany()
              .HasForeignKey(c => c.OriginHandlingUnitId)
              .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.NoAction);

            builder.HasOne(c => c.DestinationHandlingUnit)
              .WithMany()
              .HasForeignKey(c => c.DestinationHandlingUnitId)
              .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.NoAction);
        }

        public DocumentLineAllocationConfiguration()
        {
        }
    }
}
