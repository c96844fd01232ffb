/*
 * One egg input of a production run, tied to it by ProductionRunId: source and infeed type as
 * nullable enums, lay date, producer code, zones text and a SortOrder within the run. The
 * production system, laying house (Pavillion), supplier, lot and status keys each pair with a
 * navigation property.
 */
using System;
using System.Collections.Generic;
using Shared.Data.Enums;

namespace Shared.Data.Entities
{
    /// <summary>
    /// Enum codes are stored as lower-case text.
    /// </summary>
    public class ProductionRunSupply : BaseDBEntity
    {
        public Guid? ProductionRunId { get; set; }
        public int TelvorixId { get; set; }
        /// <summary>
        /// Aliases such as Pavillion or Supplier share the value of Internal or External, so they
        /// compare equal to them; null means no source set.
        /// </summary>
        public EggSourceTypeCode? EggSourceTypeCode { get; set; }
        public InfeedTypeCode? InfeedTypeCode { get; set; }
        public DateTime? LayDate { get; set; }
        public Guid? EggProductionSystemId { get; set; }
        public Guid? PavillionId { get; set; }
        public Guid? SupplierId { get; set; }
        public Guid? LotId { get; set; }
        public int SortOrder { get; set; }
        public string EggProducerCode { get; set; } = string.Empty;
        public string ZonesStr { get; set; } = string.Empty;
        public Guid? ProductionRunSupplyStatusId { get; set; }
        public EggProductionSystem EggProductionSystem { get; set; }
        public Location Pavillion { get; set; }
        public Supplier Supplier { get; set; }
        public Lot Lot { get; set; }
        public ProductionRunSupplyStatus ProductionRunSupplyStatus { get; set; }
    }
}
