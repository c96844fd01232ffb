/*
 * Holds one line of a Document: its position, the product and unit it counts, and ordered and
 * actual quantities both in the line's unit and in a base form. It can also hold optional links
 * back to a line of another document it came from. Allocations for the line hang from
 * DocumentLineAllocations.
 */
using Shared.Data.Enums;
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class DocumentLine : BaseDBEntity
    {
        public Guid? DocumentId { get; set; }
        public int LineNumber { get; set; }
        /// <summary>
        /// The origin is kept as ids plus a line number. OriginDocumentLineNumber is a non-nullable
        /// int and reads 0 when the line has no origin.
        /// </summary>
        public Guid? OriginDocumentId { get; set; }
        public int OriginDocumentLineNumber { get; set; }
        public Guid? OriginDocumentLineId { get; set; }
        public Guid? ProductId { get; set; }
        /// <summary>
        /// OrderedQuantity, Quantity, UOMFactor and the two base quantities are independent doubles
        /// with no computation here. Changing Quantity or UOMFactor does not update BaseQuantity,
        /// and UOMFactor defaults to 0.
        /// </summary>
        public double OrderedQuantity { get; set; }
        public double Quantity { get; set; }
        public Guid? UOMId { get; set; }
        public double UOMFactor { get; set; }
        public Guid? ProductPackagingId { get; set; }
        public double OrderedBaseQuantity { get; set; }
        public double BaseQuantity { get; set; }

        /// <summary>
        /// New lines start as DocumentLineType.Item unless set otherwise.
        /// </summary>
        public DocumentLineType DocumentLineType { get; set; } = DocumentLineType.Item;
        public string Description { get; set; } = string.Empty;
        public string ProductReference { get; set; } = string.Empty;
        public string UOMName { get; set; } = string.Empty;
        public string UOMAbbreviation { get; set; } = string.Empty;
        public string SSCC { get; set; } = string.Empty;
        public string GTIN { get; set; } = string.Empty;

        public Document Document { get; set; }
        public DocumentLine OriginDocumentLine { get; set; }
        public Product Product { get; set; }
        public UOM UOM { get; set; }
        public ProductPackaging ProductPackaging { get; set; }
        public List<DocumentLineAllocation> DocumentLineAllocations { get; set; }
    }
}
