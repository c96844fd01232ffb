/*
 * Describes one lot: its type, series and code, and an optional parent lot id. It also records the
 * product, production system, trade lot and packing centre it belongs to, and its lay, production
 * and best-before dates.
 */
using System;

namespace Shared.Data.Entities
{
    public class Lot : BaseDBEntity
    {
        public Guid? LotTypeId { get; set; }
        public Guid? SeriesId { get; set; }
        public string Code { get; set; } = string.Empty;
        /// <summary>
        /// ParentId has no matching Parent reference, so the parent lot can be reached only by
        /// looking up this id.
        /// </summary>
        public Guid? ParentId { get; set; }
        public Guid? ProductId { get; set; }
        public Guid? EggProductionSystemId { get; set; }
        public Guid? TradeLotId { get; set; }
        public Guid? PackingCenterLocationId { get; set; }
        public int? SequenceNumber { get; set; }
        /// <summary>
        /// EggProducerCode is declared string? with no initializer, so unlike most strings in these
        /// entities it reads null until set. SequenceNumber is likewise null rather than 0 when
        /// absent.
        /// </summary>
        public string? EggProducerCode { get; set; }
        public DateTime? LayDate { get; set; }
        public DateTime? ProductionDate { get; set; }
        public DateTime? BestBeforeDate { get; set; }

        public LotType LotType { get; set; }
        public EggProductionSystem EggProductionSystem { get; set; }
        public Series Series { get; set; }
        public Product Product { get; set; }
        public TradeLot TradeLot { get; set; }
        public Location PackingCenterLocation { get; set; }
    }
}
