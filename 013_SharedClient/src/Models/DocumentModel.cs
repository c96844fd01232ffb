using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

/// <summary>
/// Wraps a Document; setters write straight into the wrapped record.
/// </summary>
public class DocumentModel : ObservableValidator
{
    private readonly Document _document;

    public DocumentModel() : this(new Document()) { }

    public DocumentModel(Document document)
    {
        _document = document;
    }

    public Document GetDocument() => _document;

    public Guid? Id
    {
        get => _document.Id;
        set => SetProperty(_document.Id, value, _document, (e, v) => e.Id = v);
    }

    public Guid? DocumentTypeId
    {
        get => _document.DocumentTypeId;
        set => SetProperty(_document.DocumentTypeId, value, _document, (e, v) => e.DocumentTypeId = v);
    }

    public Guid? CreatedByEmployeeId
    {
        get => _document.CreatedByEmployeeId;
        set => SetProperty(_document.CreatedByEmployeeId, value, _document, (e, v) => e.CreatedByEmployeeId = v);
    }

    public Guid? UpdatedByEmployeeId
    {
        get => _document.UpdatedByEmployeeId;
        set => SetProperty(_document.UpdatedByEmployeeId, value, _document, (e, v) => e.UpdatedByEmployeeId = v);
    }

    public Guid? SeriesId
    {
        get => _document.SeriesId;
        set => SetProperty(_document.SeriesId, value, _document, (e, v) => e.SeriesId = v);
    }

    public int Number
    {
        get => _document.Number;
        set => SetProperty(_document.Number, value, _document, (e, v) => e.Number = v);
    }

    public Guid? DocumentStatusId
    {
        get => _document.DocumentStatusId;
        set => SetProperty(_document.DocumentStatusId, value, _document, (e, v) => e.DocumentStatusId = v);
    }

    public DateTime Date
    {
        get => _document.Date;
        set => SetProperty(_document.Date, value, _document, (e, v) => e.Date = v);
    }

    public DateTime? PlannedProductionDate
    {
        get => _document.PlannedProductionDate;
        set => SetProperty(_document.PlannedProductionDate, value, _document, (e, v) => e.PlannedProductionDate = v);
    }

    public Guid? RelatedDocumentId
    {
        get => _document.RelatedDocumentId;
        set => SetProperty(_document.RelatedDocumentId, value, _document, (e, v) => e.RelatedDocumentId = v);
    }

    public Guid? OriginLocationId
    {
        get => _document.OriginLocationId;
        set => SetProperty(_document.OriginLocationId, value, _document, (e, v) => e.OriginLocationId = v);
    }

    public Guid? CustomerId
    {
        get => _document.CustomerId;
        set => SetProperty(_document.CustomerId, value, _document, (e, v) => e.CustomerId = v);
    }

    public Guid? SupplierId
    {
        get => _document.SupplierId;
        set => SetProperty(_document.SupplierId, value, _document, (e, v) => e.SupplierId = v);
    }

    public Guid? DestinationLocationId
    {
        get => _document.DestinationLocationId;
        set => SetProperty(_document.DestinationLocationId, value, _document, (e, v) => e.DestinationLocationId = v);
    }

    public Guid? ProductId
    {
        get => _document.ProductId;
        set => SetProperty(_document.ProductId, value, _document, (e, v) => e.ProductId = v);
    }

    public Guid? BOMId
    {
        get => _document.BOMId;
        set => SetProperty(_document.BOMId, value, _document, (e, v) => e.BOMId = v);
    }

    public Guid? ProductPackagingId
    {
        get => _document.ProductPackagingId;
        set => SetProperty(_document.ProductPackagingId, value, _document, (e, v) => e.ProductPackagingId = v);
    }

    public Guid? DriverId
    {
        get => _document.DriverId;
        set => SetProperty(_document.DriverId, value, _document, (e, v) => e.DriverId = v);
    }

    public Guid? VehicleId
    {
        get => _document.VehicleId;
        set => SetProperty(_document.VehicleId, value, _document, (e, v) => e.VehicleId = v);
    }

    public DateTime? LayDate
    {
        get => _document.LayDate;
        set => SetProperty(_document.LayDate, value, _document, (e, v) => e.LayDate = v);
    }

    public DateTime? ProductionDate
    {
        get => _document.ProductionDate;
        set => SetProperty(_document.ProductionDate, value, _document, (e, v) => e.ProductionDate = v);
    }

    public DateTime? DispatchDate
    {
        get => _document.DispatchDate;
        set => SetProperty(_document.DispatchDate, value, _document, (e, v) => e.DispatchDate = v);
    }

    public DateTime? EstimatedArrivalDate
    {
        get => _document.EstimatedArrivalDate;
        set => SetProperty(_document.EstimatedArrivalDate, value, _document, (e, v) => e.EstimatedArrivalDate = v);
    }

    public DateTime? ShipmentDate
    {
        get => _document.ShipmentDate;
        set => SetProperty(_document.ShipmentDate, value, _document, (e, v) => e.ShipmentDate = v);
    }

    public double TotalQuantity
    {
        get => _document.TotalQuantity;
        set => SetProperty(_document.TotalQuantity, value, _document, (e, v) => e.TotalQuantity = v);
    }

    public double? ProductionQuantity
    {
        get => _document.ProductionQuantity;
        set => SetProperty(_document.ProductionQuantity, value, _document, (e, v) => e.ProductionQuantity = v);
    }

    public double QuantityPlanned
    {
        get => _document.QuantityPlanned;
        set => SetProperty(_document.QuantityPlanned, value, _document, (e, v) => e.QuantityPlanned = v);
    }

    public double QuantityProduced
    {
        get => _document.QuantityProduced;
        set => SetProperty(_document.QuantityProduced, value, _document, (e, v) => e.QuantityProduced = v);
    }

    public Guid? ProductionLotId
    {
        get => _document.ProductionLotId;
        set => SetProperty(_document.ProductionLotId, value, _document, (e, v) => e.ProductionLotId = v);
    }

    public string DocumentTypeCode
    {
        get => _document.DocumentTypeCode;
        set => SetProperty(_document.DocumentTypeCode, value, _document, (e, v) => e.DocumentTypeCode = v);
    }

    public string DocumentTypeDescription
    {
        get => _document.DocumentTypeDescription;
        set => SetProperty(_document.DocumentTypeDescription, value, _document, (e, v) => e.DocumentTypeDescription = v);
    }

    public string CreatedByEmployeeName
    {
        get => _document.CreatedByEmployeeName;
        set => SetProperty(_document.CreatedByEmployeeName, value, _document, (e, v) => e.CreatedByEmployeeName = v);
    }

    public string UpdatedByEmployeeName
    {
        get => _document.UpdatedByEmployeeName;
        set => SetProperty(_document.UpdatedByEmployeeName, value, _document, (e, v) => e.UpdatedByEmployeeName = v);
    }

    public string SeriesCode
    {
        get => _document.SeriesCode;
        set => SetProperty(_document.SeriesCode, value, _document, (e, v) => e.SeriesCode = v);
    }

    public string Barcode
    {
        get => _document.Barcode;
        set => SetProperty(_document.Barcode, value, _document, (e, v) => e.Barcode = v);
    }

    public string OriginLocationName
    {
        get => _document.OriginLocationName;
        set => SetProperty(_document.OriginLocationName, value, _document, (e, v) => e.OriginLocationName = v);
    }

    public string OriginLocationAddress
    {
        get => _document.OriginLocationAddress;
        set => SetProperty(_document.OriginLocationAddress, value, _document, (e, v) => e.OriginLocationAddress = v);
    }

    public string OriginLocationCity
    {
        get => _document.OriginLocationCity;
        set => SetProperty(_document.OriginLocationCity, value, _document, (e, v) => e.OriginLocationCity = v);
    }

    public string OriginLocationPostalCode
    {
        get => _document.OriginLocationPostalCode;
        set => SetProperty(_document.OriginLocationPostalCode, value, _document, (e, v) => e.OriginLocationPostalCode = v);
    }

    public string OriginLocationCountryName
    {
        get => _document.OriginLocationCountryName;
        set => SetProperty(_document.OriginLocationCountryName, value, _document, (e, v) => e.OriginLocationCountryName = v);
    }

    public string CustomerName
    {
        get => _document.CustomerName;
        set => SetProperty(_document.CustomerName, value, _document, (e, v) => e.CustomerName = v);
    }

    public string SupplierName
    {
        get => _document.SupplierName;
        set => SetProperty(_document.SupplierName, value, _document, (e, v) => e.SupplierName = v);
    }

    public string SupplierDocumentReference
    {
        get => _document.SupplierDocumentReference;
        set => SetProperty(_document.SupplierDocumentReference, value, _document, (e, v) => e.SupplierDocumentReference = v);
    }

    public string DestinationLocationName
    {
        get => _document.DestinationLocationName;
        set => SetProperty(_document.DestinationLocationName, value, _document, (e, v) => e.DestinationLocationName = v);
    }

    public string DestinationLocationAddress
    {
        get => _document.DestinationLocationAddress;
        set => SetProperty(_document.DestinationLocationAddress, value, _document, (e, v) => e.DestinationLocationAddress = v);
    }

    public string DestinationLocationCity
    {
        get => _document.DestinationLocationCity;
        set => SetProperty(_document.DestinationLocationCity, value, _document, (e, v) => e.DestinationLocationCity = v);
    }

    public string DestinationLocationPostalCode
    {
        get => _document.DestinationLocationPostalCode;
        set => SetProperty(_document.DestinationLocationPostalCode, value, _document, (e, v) => e.DestinationLocationPostalCode = v);
    }

    public string DestinationLocationCountryName
    {
        get => _document.DestinationLocationCountryName;
        set => SetProperty(_document.DestinationLocationCountryName, value, _document, (e, v) => e.DestinationLocationCountryName = v);
    }

    public string DriverName
    {
        get => _document.DriverName;
        set => SetProperty(_document.DriverName, value, _document, (e, v) => e.DriverName = v);
    }

    public string VehicleModel
    {
        get => _document.VehicleModel;
        set => SetProperty(_document.VehicleModel, value, _document, (e, v) => e.VehicleModel = v);
    }

    public string VehicleLicensePlate
    {
        get => _document.VehicleLicensePlate;
        set => SetProperty(_document.VehicleLicensePlate, value, _document, (e, v) => e.VehicleLicensePlate = v);
    }

    public string ProductionLotCode
    {
        get => _document.ProductionLotCode;
        set => SetProperty(_document.ProductionLotCode, value, _document, (e, v) => e.ProductionLotCode = v);
    }

    public DocumentType DocumentType
    {
        get => _document.DocumentType;
        set => SetProperty(_document.DocumentType, value, _document, (e, v) => e.DocumentType = v);
    }

    public Series Series
    {
        get => _document.Series;
        set => SetProperty(_document.Series, value, _document, (e, v) => e.Series = v);
    }

    public DocumentStatus DocumentStatus
    {
        get => _document.DocumentStatus;
        set => SetProperty(_document.DocumentStatus, value, _document, (e, v) => e.DocumentStatus = v);
    }

    public Document RelatedDocument
    {
        get => _document.RelatedDocument;
        set => SetProperty(_document.RelatedDocument, value, _document, (e, v) => e.RelatedDocument = v);
    }

    public Supplier Supplier
    {
        get => _document.Supplier;
        set => SetProperty(_document.Supplier, value, _document, (e, v) => e.Supplier = v);
    }

    public Customer Customer
    {
        get => _document.Customer;
        set => SetProperty(_document.Customer, value, _document, (e, v) => e.Customer = v);
    }

    public Location OriginLocation
    {
        get => _document.OriginLocation;
        set => SetProperty(_document.OriginLocation, value, _document, (e, v) => e.OriginLocation = v);
    }

    public Location DestinationLocation
    {
        get => _document.DestinationLocation;
        set => SetProperty(_document.DestinationLocation, value, _document, (e, v) => e.DestinationLocation = v);
    }

    public Product Product
    {
        get => _document.Product;
        set => SetProperty(_document.Product, value, _document, (e, v) => e.Product = v);
    }

    public BOM BOM
    {
        get => _document.BOM;
        set => SetProperty(_document.BOM, value, _document, (e, v) => e.BOM = v);
    }

    public ProductPackaging ProductPackaging
    {
        get => _document.ProductPackaging;
        set => SetProperty(_document.ProductPackaging, value, _document, (e, v) => e.ProductPackaging = v);
    }

    public Driver Driver
    {
        get => _document.Driver;
        set => SetProperty(_document.Driver, value, _document, (e, v) => e.Driver = v);
    }

    public Vehicle Vehicle
    {
        get => _document.Vehicle;
        set => SetProperty(_document.Vehicle, value, _document, (e, v) => e.Vehicle = v);
    }

    public Lot ProductionLot
    {
        get => _document.ProductionLot;
        set => SetProperty(_document.ProductionLot, value, _document, (e, v) => e.ProductionLot = v);
    }

    public List<DocumentLine> DocumentLines
    {
        get => _document.DocumentLines;
        set => SetProperty(_document.DocumentLines, value, _document, (e, v) => e.DocumentLines = v);
    }

    public List<DocumentLineAllocation> DocumentLineAllocations
    {
        get => _document.DocumentLineAllocations;
        set => SetProperty(_document.DocumentLineAllocations, value, _document, (e, v) => e.DocumentLineAllocations = v);
    }

    public List<PackagingMaterialAllocation> PackagingMaterialAllocations
    {
        get => _document.PackagingMaterialAllocations;
        set => SetProperty(_document.PackagingMaterialAllocations, value, _document, (e, v) => e.PackagingMaterialAllocations = v);
    }

    public List<DocumentStatusChange> DocumentStatusChanges
    {
        get => _document.DocumentStatusChanges;
        set => SetProperty(_document.DocumentStatusChanges, value, _document, (e, v) => e.DocumentStatusChanges = v);
    }
}
