/*
 * Maps documents and their links to many other tables: a required type, status and series, a
 * related document, origin and destination locations, customer, supplier, product data, driver,
 * vehicle and production lot. Each relationship uses NoAction, so no delete cascades, and a
 * referenced row can be removed only after its references are cleared.
 */
using Microsoft.EntityFrameworkCore;

using Shared.Data.Entities;

namespace Shared.Data.Configurations
{
    class DocumentConfiguration : BaseEntityConfiguration<Document>
    {
        public override void Configure(Microsoft.EntityFrameworkCore.Metadata.Builders.EntityTypeBuilder<Document> builder)
        {
            base.Configure(builder);
            builder.Property(e => e.DocumentTypeId).IsRequired();
            builder.Property(e => e.SeriesId).IsRequired();
            builder.HasIndex(e => e.Date);
            builder.HasIndex(e => e.Number);

            // Lines are not cascade-deleted. The foreign keys reject deleting a document row that
            // still has lines, allocations or packaging allocations, so those children must be
            // removed first.
            builder.HasMany(c => c.DocumentLines)
                .WithOne(c => c.Document)
                .OnDelete(DeleteBehavior.NoAction)
                .HasForeignKey(c => c.DocumentId);

            builder.HasMany(c => c.DocumentLineAllocations)
                .WithOne(c => c.Document)
                .OnDelete(DeleteBehavior.NoAction)
                .HasForeignKey(c => c.DocumentId);

            builder.HasMany(c => c.PackagingMaterialAllocations)
                .WithOne(c => c.Document)
                .OnDelete(DeleteBehavior.NoAction)
                .HasForeignKey(c => c.DocumentId);

            // DocumentType and DocumentStatus are also marked required on the relationship, so EF
            // treats a document without them as invalid and uses inner joins when including them.
            builder.HasOne(c => c.DocumentType)
                .WithMany()
                .OnDelete(DeleteBehavior.NoAction)
                .HasForeignKey(c => c.DocumentTypeId)
                .IsRequired();

            builder.HasOne(c => c.DocumentStatus)
               .WithMany()
               .OnDelete(DeleteBehavior.NoAction)
               .HasForeignKey(c => c.DocumentStatusId)
               .IsRequired();

            // A document can point at another document. With NoAction, a document that others
            // reference cannot be deleted until those links are cleared.
            builder.HasOne(c => c.RelatedDocument)
               .WithMany()
               .HasForeignKey(c => c.RelatedDocumentId)
               .OnDelete(DeleteBehavior.NoAction);

            // Origin and destination both target locations, so each needs its own foreign key and
            // navigation.
            builder.HasOne(c => c.DestinationLocation)
               .WithMany()
               .HasForeignKey(c => c.DestinationLocationId)
               .OnDelete(DeleteBehavior.NoAction);

            builder.HasOne(c => c.OriginLocation)
               .WithMany()
               .HasForeignKey(c => c.OriginLocationId)
               .OnDelete(DeleteBehavior.NoAction);

            builder.HasOne(c => c.Series)
                .WithMany()
                .HasForeignKey(c => c.SeriesId)
                .OnDelete(DeleteBehavior.NoAction);

            builder.HasOne(c => c.Customer)
               .WithMany()
               .HasForeignKey(c => c.CustomerId)
               .OnDelete(DeleteBehavior.NoAction);

            builder.HasOne(c => c.Supplier)
               .WithMany()
               .HasForeignKey(c => c.SupplierId)
               .OnDelete(DeleteBehavior.NoAction);

            builder.HasOne(c => c.Product)
               .WithMany()
               .HasForeignKey(c => c.ProductId)
               .OnDelete(DeleteBehavior.NoAction);

            builder.HasOne(c => c.BOM)
               .WithMany()
               .HasForeignKey(c => c.BOMId)
               .OnDelete(DeleteBehavior.NoAction);

            builder.HasOne(c => c.ProductPackaging)
               .WithMany()
               .HasForeignKey(c => c.ProductPackagingId)
               .OnDelete(DeleteBehavior.NoAction);

            builder.HasOne(c => c.Driver)
               .WithMany()
               .HasForeignKey(c => c.DriverId)
               .OnDelete(DeleteBehavior.NoAction);

            builder.HasOne(c => c.Vehicle)
               .WithMany()
               .HasForeignKey(c => c.VehicleId)
               .OnDelete(DeleteBehavior.NoAction);

            // As with every link here, removing a referenced production lot is rejected while
            // documents still point to it.
            builder.HasOne(c => c.ProductionLot)
               .WithMany()
               .HasForeignKey(c => c.ProductionLotId)
               .OnDelete(DeleteBehavior.NoAction);
        }

        public DocumentConfiguration()
        {
        }
    }
}
