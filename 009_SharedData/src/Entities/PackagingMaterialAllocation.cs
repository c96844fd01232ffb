/*
 * Records packaging material assigned to a whole Document rather than to one line. It holds the
 * product, the quantity in a unit and in base form, origin and destination location and handling
 * unit, the lot, and the PackSpec, material and level involved. It implements IAllocationEntity,
 * like DocumentLineAllocation.
 */
using System;
using Data.Entities.Enums;
using Data.Entities.Interfaces;

namespace Shared.Data.Entities
{
    public class PackagingMaterialAllocation : BaseDBEntity, IAllocationEntity
    {
        public Guid? DocumentId { get; set; }
        public Guid? ProductId { get; set; }
        public double Quantity { get; set; }
        public Guid? UOMId { get; set; }
        public double UOMFactor { get; set; }
        public double BaseQuantity { get; set; }
        public Guid? OriginLocationId { get; set; }
        public Guid? DestinationLocationId { get; set; }
        public Guid? LotId { get; set; }
        public Guid? OriginHandlingUnitId { get; set; }
        public Guid? DestinationHandlingUnitId { get; set; }
        /// <summary>
        /// StockMovementType is nullable and defaults to null, so a row may carry no movement type
        /// at all.
        /// </summary>
        public StockMovementType? StockMovementType { get; set; }
        public Guid? PackSpecId { get; set; }
        public Guid? PackSpecMaterialId { get; set; }
        /// <summary>
        /// LevelNumber is a nullable int stored alongside PackSpecMaterialId instead of a link to
        /// PackSpecLevel, so null means no level is recorded.
        /// </summary>
        public int? LevelNumber { get; set; }
        public string UOMName { get; set; } = string.Empty;
        public string UOMAbbreviation { get; set; } = string.Empty;
        public Document Document { get; set; }
        public Product Product { get; set; }
        public UOM UOM { get; set; }
        public Location OriginLocation { get; set; }
        public Location DestinationLocation { get; set; }
        public Lot Lot { get; set; }
        public HandlingUnit OriginHandlingUnit { get; set; }
        public HandlingUnit DestinationHandlingUnit { get; set; }
        public PackSpec PackSpec { get; set; }
        public PackSpecMaterial PackSpecMaterial { get; set; }
    }
}
