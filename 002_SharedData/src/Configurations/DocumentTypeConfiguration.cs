/*
 * Maps DocumentType with a required Code and a required operation type code stored as lowercase
 * text, and gives each type the status mappings that carry its DocumentTypeId.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Shared.Data.Entities;
using Shared.Data.Enums;

namespace Shared.Data.Configurations;

internal class DocumentTypeConfiguration : BaseEntityConfiguration<DocumentType>
{
    public override void Configure(EntityTypeBuilder<DocumentType> builder)
    {
        base.Configure(builder);

        // The stored text must match an OperationTypeCode name, in any case. There is no fallback
        // like the line-type one, so unmatched text makes Enum.Parse throw when the row is read.
        var operationTypeCodeConverter = new ValueConverter<OperationTypeCode, string>(
            v => v.ToString().ToLowerInvariant(),
            v => Enum.Parse<OperationTypeCode>(v, true)
        );

        builder.Property(c => c.OperationTypeCode)
          .HasConversion(operationTypeCodeConverter)
          .IsRequired();

        builder.Property(c => c.Code)
          .IsRequired();
        builder.HasMany(c => c.DocumentTypeDocumentStatusMappings)
          .WithOne()
          .HasForeignKey(c => c.DocumentTypeId)
          .OnDelete(DeleteBehavior.SetNull);
    }
}
