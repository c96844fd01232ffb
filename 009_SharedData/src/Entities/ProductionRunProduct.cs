/*
 * One output line of a production run, tied to it by ProductionRunId: the product, its bill of
 * materials, packaging and production order document, the planned and produced Quantity, best
 * before date and production state. Lanes and zones are held as plain strings, empty by default
 * rather than null.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class ProductionRunProduct : BaseDBEntity
    {
        public Guid? ProductionRunId { get; set; }
        public int TelvorixId { get; set; }
        public DateTime? StartDate { get; set; }
        public Guid? ProductionOrderDocumentId { get; set; }
        public Guid? ProductId { get; set; }
        public Guid? BOMId { get; set; }
        public Guid? ProductPackagingId { get; set; }
        public double PlannedQuantity { get; set; }
        public double Quantity { get; set; }
        public DateTime? BestBeforeDate { get; set; }
        public string LanesStr { get; set; } = string.Empty;
        public string ZonesStr { get; set; } = string.Empty;
        public Guid? ProductionStateId { get; set; }
        public Document ProductionOrderDocument { get; set; }
        public Product Product { get; set; }
        public BOM BOM { get; set; }
        public ProductPackaging ProductPackaging { get; set; }
        public ProductionState ProductionState { get; set; }
    }
}
