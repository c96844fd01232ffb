/*
 * Maps the DocumentLine entity for EF Core. After the shared base setup it makes DocumentId and
 * the line type required and stores the line type as lowercase text. It links each line to a
 * product, a packaging, a unit of measure and an origin line, and when any of these is deleted the
 * link is cleared rather than the line deleted.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Shared.Data.Enums;
using Shared.Data.Entities;

namespace Shared.Data.Configurations;


internal class DocumentLineConfiguration : BaseEntityConfiguration<DocumentLine>
{
    public override void Configure(EntityTypeBuilder<DocumentLine> builder)
    {
        base.Configure(builder);

       // The enum name is written lowercased, so Product is stored as "product". Reading parses
       // the text case-insensitively, and empty or whitespace text reads back as Product.
       var documentLineTypeConverter = new ValueConverter<DocumentLineType, string>(
            v => v.ToString().ToLowerInvariant(),
            v => string.IsNullOrWhiteSpace(v) ? DocumentLineType.Product : Enum.Parse<DocumentLineType>(v, true)
        );

        builder.Property(e => e.DocumentId)
            .IsRequired();

        builder.Property(c => c.DocumentLineType)
           .HasConversion(documentLineTypeConverter)
           .IsRequired();

        builder.HasOne(c => c.Product)
            .WithMany()
            .HasForeignKey(c => c.ProductId)
            .OnDelete(DeleteBehavior.SetNull);

        builder.HasOne(c => c.ProductPackaging)
            .WithMany()
            .HasForeignKey(c => c.ProductPackagingId)
            .OnDelete(DeleteBehavior.SetNull);

        builder.HasOne(c => c.UOM)
            .WithMany()
            .HasForeignKey(c => c.UOMId)
            .OnDelete(DeleteBehavior.SetNull);

        builder.HasOne(c => c.OriginDocumentLine)
            .WithMany()
            .HasForeignKey(c => c.OriginDocumentLineId)
            .OnDelete(DeleteBehavior.SetNull);
    }
}
