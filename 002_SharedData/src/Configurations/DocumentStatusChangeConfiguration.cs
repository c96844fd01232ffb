/*
 * Maps DocumentStatusChange rows, which record a document moving between statuses, with two
 * separate references to DocumentStatus: one for the old status and one for the new.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations;

internal class DocumentStatusChangeConfiguration : BaseEntityConfiguration<DocumentStatusChange>
{
    public override void Configure(EntityTypeBuilder<DocumentStatusChange> builder)
    {
        base.Configure(builder);

        builder.Property(e => e.DocumentId)
            .IsRequired();

        // Only the new status is marked required. With NoAction on both relations, deleting a
        // status that a change row still references is neither cascaded nor cleared.
        builder.Property(e => e.NewDocumentStatusId)
            .IsRequired();

        // Relation with old DocumentStatus
        builder.HasOne(c => c.OldDocumentStatus)
            .WithMany()
            .OnDelete(DeleteBehavior.NoAction)
            .HasForeignKey(c => c.OldDocumentStatusId);

        // Relation with new DocumentStatus
        builder.HasOne(c => c.NewDocumentStatus)
            .WithMany()
            .OnDelete(DeleteBehavior.NoAction)
            .HasForeignKey(c => c.NewDocumentStatusId)
            .IsRequired();
    }
}
