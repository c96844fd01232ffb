/*
 * Logs one status transition of a document: the old and new status ids with their rows, when the
 * change happened and the user id behind it. Both status ids are nullable, and there is no
 * reference back to the Document, only DocumentId.
 */
using System;

namespace Shared.Data.Entities
{
    public class DocumentStatusChange : BaseDBEntity
    {
        public Guid? DocumentId { get; set; }
        public Guid? OldDocumentStatusId { get; set; }
        public Guid? NewDocumentStatusId { get; set; }
        public DateTime ChangedAt { get; set; }
        public Guid? ChangedByUserId { get; set; }
        public DocumentStatus OldDocumentStatus { get; set; }
        public DocumentStatus NewDocumentStatus { get; set; }
    }
}
