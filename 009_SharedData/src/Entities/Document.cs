/*
 * Holds one document as a flat record. Nullable Guid ids point at its type, status, series,
 * parties, locations, product, transport and lot, and each id has a reference property of the
 * linked type beside it. Strings next to them keep codes, names and addresses. Four lists hold the
 * document's lines, its line allocations, its packaging material allocations and its status
 * history. Reference and list properties have no initializer, so they stay null until assigned.
 * Every string starts empty, so it reads as null only if set to null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using Shared.Data.ValueObjects;

namespace Shared.Data.Entities
{
    public class Document : BaseDBEntity
    {
        public Guid? DocumentTypeId { get; set; }
        public Guid? CreatedByEmployeeId { get; set; }
        public Guid? UpdatedByEmployeeId { get; set; }
        public Guid? SeriesId { get; set; }
        /// <summary>
        /// Number is a plain int beside SeriesId and SeriesCode. Nothing here assigns it, so a new
        /// document carries 0 until it is set.
        /// </summary>
        public int Number { get; set; }
        public Guid? DocumentStatusId { get; set; }
        /// <summary>
        /// Date is not nullable, so an unset document reads as DateTime.MinValue. The planned and
        /// milestone dates below stay null until set.
        /// </summary>
        public DateTime Date { get; set; }
        public DateTime? PlannedProductionDate { get; set; }
        public Guid? RelatedDocumentId { get; set; }
        public Guid? OriginLocationId { get; set; }
        public Guid? CustomerId { get; set; }
        public Guid? SupplierId { get; set; }
        public Guid? DestinationLocationId { get; set; }
        public Guid? ProductId { get; set; }
        public Guid? BOMId { get; set; }
        public Guid? ProductPackagingId { get; set; }
        public Guid? DriverId { get; set; }
        public Guid? VehicleId { get; set; }
        public DateTime? LayDate { get; set; }
        public DateTime? ProductionDate { get; set; }
        public DateTime? DispatchDate { get; set; }
        public DateTime? EstimatedArrivalDate { get; set; }
        public DateTime? ShipmentDate { get; set; }
        /// <summary>
        /// TotalQuantity, QuantityPlanned and QuantityProduced default to 0. ProductionQuantity is
        /// nullable, so null there is distinct from a recorded zero. None of these is computed from
        /// the lines, so changing DocumentLines does not update them.
        /// </summary>
        public double TotalQuantity { get; set; }
        public double? ProductionQuantity { get; set; }
        public double QuantityPlanned { get; set; }
        public double QuantityProduced { get; set; }
        public Guid? ProductionLotId { get; set; }

        /// <summary>
        /// These strings are separate properties from the matching ids and references. Assigning
        /// Customer or changing a linked Location does not refresh CustomerName or the address
        /// fields; they change only when assigned directly.
        /// </summary>
        public string DocumentTypeCode { get; set; } = string.Empty;
        public string DocumentTypeDescription { get; set; } = string.Empty;
        public string CreatedByEmployeeName { get; set; } = string.Empty;
        public string UpdatedByEmployeeName { get; set; } = string.Empty;
        public string SeriesCode { get; set; } = string.Empty;
        public string Barcode { get; set; } = string.Empty;
        public string OriginLocationName { get; set; } = string.Empty;
        public string OriginLocationAddress { get; set; } = string.Empty;
        public string OriginLocationCity { get; set; } = string.Empty;
        public string OriginLocationPostalCode { get; set; } = string.Empty;
        public string OriginLocationCountryName { get; set; } = string.Empty;
        public string CustomerName { get; set; } = string.Empty;
        public string SupplierName { get; set; } = string.Empty;
        public string SupplierDocumentReference { get; set; } = string.Empty;
        public string DestinationLocationName { get; set; } = string.Empty;
        public string DestinationLocationAddress { get; set; } = string.Empty;
        public string DestinationLocationCity { get; set; } = string.Empty;
        public string DestinationLocationPostalCode { get; set; } = string.Empty;
        public string DestinationLocationCountryName { get; set; } = string.Empty;
        public string DriverName { get; set; } = string.Empty;
        public string VehicleModel { get; set; } = string.Empty;
        public string VehicleLicensePlate { get; set; } = string.Empty;
        public string ProductionLotCode { get; set; } = string.Empty;
        public DocumentType DocumentType { get; set; }
        public Series Series { get; set; }
        public DocumentStatus DocumentStatus { get; set; }
        /// <summary>
        /// RelatedDocument points through RelatedDocumentId at another row of this same class, so
        /// one document can refer to another.
        /// </summary>
        public Document RelatedDocument { get; set; }
        public Supplier Supplier { get; set; }
        public Customer Customer { get; set; }
        public Location OriginLocation { get; set; }
        public Location DestinationLocation { get; set; }
        public Product Product { get; set; }
        public BOM BOM { get; set; }
        public ProductPackaging ProductPackaging { get; set; }
        public Driver Driver { get; set; }
        public Vehicle Vehicle { get; set; }
        public Lot ProductionLot { get; set; }
        /// <summary>
        /// DocumentLineAllocations appears both here and on each DocumentLine because a
        /// DocumentLineAllocation carries both DocumentId and DocumentLineId.
        /// PackagingMaterialAllocations has no line id, so it hangs from the document only.
        /// </summary>
        public List<DocumentLine> DocumentLines { get; set; }
        public List<DocumentLineAllocation> DocumentLineAllocations { get; set; }
        public List<PackagingMaterialAllocation> PackagingMaterialAllocations { get; set; }
        public List<DocumentStatusChange> DocumentStatusChanges { get; set; }
    }
}
