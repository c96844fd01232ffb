/*
 * Presents a Document with its lines on the document screens. Plain fields write through to the
 * wrapped entity via SetProperty. Most navigation setters also set the matching id with its own
 * notification, so a binding on SeriesId, DriverId and the like refreshes when the object is
 * picked. Line models live only in DocumentLines until GetDocument copies them back, so added or
 * removed lines reach the entity only through GetDocument.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;
using System.Collections.ObjectModel;

namespace Shared.Client.Models;

/// <summary>
/// Wraps a Document for the document screens; the navigation setters keep the object and its
/// foreign key in step, and GetDocument hands back the entity with the lines in their shown order.
/// </summary>
public class DocumentModel : ObservableValidator
{
    private readonly Document _document;

    public ObservableCollection<DocumentLineModel> DocumentLines { get; } = [];

    public DocumentModel() : this(new Document()) { }

    public DocumentModel(Document document)
    {
        _document = document;
        // A null line list on the entity counts as empty.
        foreach (var line in _document.DocumentLines ?? [])
        {
            DocumentLines.Add(new DocumentLineModel(line));
        }
    }

    public Document GetDocument()
    {
        // The entity's list is replaced on every call with the lines the models return, in the
        // collection's order; an empty collection gives an empty list, not null.
        _document.DocumentLines = DocumentLines.Select(l => l.GetDocumentLine()).ToList();
        return _document;
    }

    /// <summary>
    /// Read-only: Id and Barcode are never changed here, and the other ids move only with their
    /// navigation setters below, which raise notification under these names.
    /// </summary>
    public Guid? Id => _document.Id;
    public string Barcode => _document.Barcode;
    public Guid? SeriesId => _document.SeriesId;
    public Guid? DocumentStatusId => _document.DocumentStatusId;
    public Guid? OriginLocationId => _document.OriginLocationId;
    public Guid? DestinationLocationId => _document.DestinationLocationId;
    public Guid? DriverId => _document.DriverId;
    public Guid? VehicleId => _document.VehicleId;

    public DateTime Date
    {
        get => _document.Date;
        set => SetProperty(_document.Date, value, _document, (d, v) => d.Date = v);
    }

    public DateTime? LayDate
    {
        get => _document.LayDate;
        set => SetProperty(_document.LayDate, value, _document, (d, v) => d.LayDate = v);
    }

    public DateTime? DispatchDate
    {
        get => _document.DispatchDate;
        set => SetProperty(_document.DispatchDate, value, _document, (d, v) => d.DispatchDate = v);
    }

    public string SupplierDocumentReference
    {
        get => _document.SupplierDocumentReference;
        set => SetProperty(_document.SupplierDocumentReference, value, _document, (d, v) => d.SupplierDocumentReference = v);
    }

    public DocumentType? DocumentType
    {
        get => _document.DocumentType;
        set
        {
            // DocumentTypeId is assigned directly, so it gets no notification of its own and is
            // written even when DocumentType was unchanged; Supplier and SupplierId work the same
            // way.
            SetProperty(_document.DocumentType, value, _document, (d, v) => d.DocumentType = v);
            _document.DocumentTypeId = value?.Id;
        }
    }

    public Series? Series
    {
        get => _document.Series;
        set
        {
            // The object is compared first, then its id on its own. If the new Series has the same
            // Id as the old one, SeriesId raises no notification, and setting null clears SeriesId
            // as well.
            SetProperty(_document.Series, value, _document, (d, v) => d.Series = v);
            // The explicit name makes this notification read SeriesId rather than the calling
            // property, Series.
            SetProperty(_document.SeriesId, value?.Id, _document, (d, v) => d.SeriesId = v, nameof(SeriesId));
        }
    }

    public DocumentStatus? DocumentStatus
    {
        get => _document.DocumentStatus;
        set
        {
            SetProperty(_document.DocumentStatus, value, _document, (d, v) => d.DocumentStatus = v);
            SetProperty(_document.DocumentStatusId, value?.Id, _document, (d, v) => d.DocumentStatusId = v, nameof(DocumentStatusId));
        }
    }

    public Location? OriginLocation
    {
        get => _document.OriginLocation;
        set
        {
            SetProperty(_document.OriginLocation, value, _document, (d, v) => d.OriginLocation = v);
            SetProperty(_document.OriginLocationId, value?.Id, _document, (d, v) => d.OriginLocationId = v, nameof(OriginLocationId));
        }
    }

    public Location? DestinationLocation
    {
        get => _document.DestinationLocation;
        set
        {
            SetProperty(_document.DestinationLocation, value, _document, (d, v) => d.DestinationLocation = v);
            SetProperty(_document.DestinationLocationId, value?.Id, _document, (d, v) => d.DestinationLocationId = v, nameof(DestinationLocationId));
        }
    }

    public Supplier? Supplier
    {
        get => _document.Supplier;
        set
        {
            SetProperty(_document.Supplier, value, _document, (d, v) => d.Supplier = v);
            _document.SupplierId = value?.Id;
        }
    }

    public Driver? Driver
    {
        get => _document.Driver;
        set
        {
            SetProperty(_document.Driver, value, _document, (d, v) => d.Driver = v);
            SetProperty(_document.DriverId, value?.Id, _document, (d, v) => d.DriverId = v, nameof(DriverId));
        }
    }

    public Vehicle? Vehicle
    {
        get => _document.Vehicle;
        set
        {
            SetProperty(_document.Vehicle, value, _document, (d, v) => d.Vehicle = v);
            SetProperty(_document.VehicleId, value?.Id, _document, (d, v) => d.VehicleId = v, nameof(VehicleId));
        }
    }
}
