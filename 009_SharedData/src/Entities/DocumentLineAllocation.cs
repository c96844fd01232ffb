/*
 * Records how part of a document line is assigned: which product and packaging, how much in a unit
 * and in its base form, from and to which location and handling unit, and under which lot. It
 * implements IAllocationEntity, as PackagingMaterialAllocation does, so code written against that
 * interface can take either.
 */
using System;
using Data.Entities.Interfaces;

namespace Shared.Data.Entities
{
    public class DocumentLineAllocation : BaseDBEntity, IAllocationEntity
    {
        public Guid? DocumentId { get; set; }
        public Guid? DocumentLineId { get; set; }
        public Guid? ProductId { get; set; }
        public Guid? ProductPackagingId { get; set; }
        /// <summary>
        /// Quantity, UOMFactor and BaseQuantity are stored independently and all start at 0.
        /// Nothing here keeps BaseQuantity in step with the other two.
        /// </summary>
        public double Quantity { get; set; }
        public Guid? UOMId { get; set; }
        public double UOMFactor { get; set; }
        public double BaseQuantity { get; set; }
        /// <summary>
        /// The origin and destination location and handling unit ids are each nullable and set
        /// separately, so an allocation may carry only one side.
        /// </summary>
        public Guid? OriginLocationId { get; set; }
        public Guid? DestinationLocationId { get; set; }
        public Guid? LotId { get; set; }
        public Guid? OriginHandlingUnitId { get; set; }
        public Guid? DestinationHandlingUnitId { get; set; }
        public string UOMName { get; set; } = string.Empty;
        public string UOMAbbreviation { get; set; } = string.Empty;
        public Product Product { get; set; }
        public ProductPackaging ProductPackaging { get; set; }
        public Document Document { get; set; }
        public DocumentLine DocumentLine { get; set; }
        public Location OriginLocation { get; set; }
        public Location DestinationLocation { get; set; }
        public Lot Lot { get; set; }
        public HandlingUnit OriginHandlingUnit { get; set; }
        public HandlingUnit DestinationHandlingUnit { get; set; }
        public UOM UOM { get; set; }
    }
}
