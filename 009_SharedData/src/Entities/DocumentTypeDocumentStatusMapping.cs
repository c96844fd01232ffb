/*
 * Ties one document type to one status it may use. Independent flags, all false by default, state
 * what that status allows: being initial or final, editing, cancelling, being selected, and which
 * stock directions it moves. SortOrder orders a type's statuses.
 */
using System;

namespace Shared.Data.Entities
{
    public class DocumentTypeDocumentStatusMapping : BaseDBEntity
    {
        public Guid? DocumentTypeId { get; set; }
        public Guid? DocumentStatusId { get; set; }
        public bool IsInitial { get; set; }
        public bool IsFinal { get; set; }           
        public bool AllowEdit { get; set; }          
        public bool MovesStockOut { get; set; }     
        public bool MovesStockIn { get; set; }      
        public bool MovesOutgoing { get; set; }     
        public bool MovesIncoming { get; set; }     
        public bool CanBeCanceled { get; set; }     
        public bool CanBeSelected { get; set; }
        public int SortOrder { get; set; }
        public DocumentStatus DocumentStatus { get; set; }
    }
}
