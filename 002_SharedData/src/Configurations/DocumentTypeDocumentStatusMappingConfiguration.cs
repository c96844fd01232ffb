/*
 * Maps DocumentTypeDocumentStatusMapping, the link rows a DocumentType collects through
 * DocumentTypeId, and ties each row to one required DocumentStatus.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations;

internal class DocumentTypeDocumentStatusMappingConfiguration : BaseEntityConfiguration<DocumentTypeDocumentStatusMapping>
{
    public override void Configure(EntityTypeBuilder<DocumentTypeDocumentStatusMapping> builder)
    {
        base.Configure(builder);

        // The relation to DocumentType is configured on the DocumentType side. Deleting a
        // DocumentStatus that a mapping still uses is not cascaded to the mapping.
        builder.Property(e => e.DocumentTypeId)
            .IsRequired();

        builder.Property(e => e.DocumentTypeId)
            .IsRequired();

        // Relation with DocumentStatus
        builder.HasOne(c => c.DocumentStatus)
            .WithMany()
            .OnDelete(DeleteBehavior.NoAction)
            .HasForeignKey(c => c.DocumentStatusId)
            .IsRequired();
    }
}
