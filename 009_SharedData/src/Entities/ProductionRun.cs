/*
 * A production run: its day, start and end times, optional lay date, and its lot both as LotCode
 * text and as LotId. Three location keys give the origin, the destination and the packing centre.
 * Each Id pairs with the navigation named after it. ProductionRunProducts and
 * ProductionRunSupplies hold its output and input lines, which point back through their own
 * ProductionRunId.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    /// <summary>
    /// One grading run of an egg grader, with the products it packs and the egg supplies it takes.
    /// </summary>
    public class ProductionRun : BaseDBEntity
    {
        public DateTime Date { get; set; }
        public DateTime StartDateTime { get; set; }
        /// <summary>
        /// EndDateTime is a non-nullable DateTime, so a run that has not ended holds whatever was
        /// assigned, DateTime.MinValue by default.
        /// </summary>
        public DateTime EndDateTime { get; set; }
        public DateTime? LayDate { get; set; }
        public string LotCode { get; set; } = string.Empty;
        public Guid? LotId { get; set; }
        public Guid? OriginLocationId { get; set; }
        public Guid? DestinationLocationId { get; set; }
        public Guid? PackingCenterLocationId { get; set; }
        public Guid? EggGraderId { get; set; }
        public Guid? EggProductionSystemId { get; set; }
        public Guid? ProductionRunStatusId { get; set; }
        public Lot Lot { get; set; }
        public Location OriginLocation { get; set; }
        public Location DestinationLocation { get; set; }
        public Location PackingCenterLocation { get; set; }
        public EggGrader EggGrader { get; set; }
        public EggProductionSystem EggProductionSystem { get; set; }
        public ProductionRunStatus ProductionRunStatus { get; set; }
        public List<ProductionRunProduct> ProductionRunProducts { get; set; }
        public List<ProductionRunSupply> ProductionRunSupplies { get; set; }
    }
}
