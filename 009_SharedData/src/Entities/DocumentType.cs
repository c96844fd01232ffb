/*
 * Describes a kind of document by code. It carries an operation type code, a stock flag, and the
 * list of statuses that type may use, each with its own per-status rules.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using Shared.Data.Enums;
using Shared.Data.ValueObjects;

namespace Shared.Data.Entities
{
    public class DocumentType : BaseDBEntity
    {
        public const string EC = "EC";
        public const string GR = "GR";
        public const string MS = "MS";
        public const string RM = "RM";
        public const string OP = "OP";
        public string Code { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public OperationTypeCode OperationTypeCode { get; set; }
        public bool AffectsStock { get; set; }
        public List<DocumentTypeDocumentStatusMapping> DocumentTypeDocumentStatusMappings { get; set; }

        /// <summary>
        /// OperationType is rebuilt from OperationTypeCode through OperationType.FromCode on each
        /// read. Being NotMapped, it is not stored as a column; only the code is.
        /// </summary>
        [NotMapped]
        public OperationType OperationType => OperationType.FromCode(OperationTypeCode);
    }
}
