/*
 * Wraps a DocumentLineAllocation entity for binding, exposing its ids and related objects and
 * writing edits back to it. Setters for related objects store the object and also copy its Id onto
 * the entity, and several of them also raise a change event for the composed OriginName. The
 * constructor that takes an existing entity checks that the product, lot and unit-of-measure
 * objects are present whenever their ids are set. It derives from ObservableObject, so no
 * validation support is present.
 */
using CommunityToolkit.Mvvm.ComponentModel;

using Shared.Data.Entities;

namespace Shared.Client.Models;

public class DocumentLineAllocationModel : ObservableObject
{
    private readonly DocumentLineAllocation _documentLineAllocation;

    /// <summary>
    /// This new entity does not pass through ValidateRelations.
    /// </summary>
    public DocumentLineAllocationModel()
    {
        _documentLineAllocation = new();
    }

    /// <summary>
    /// Throws with the navigation property's name as the message when an id is present but its
    /// object is null, for example LotId set while Lot is not loaded. OriginHandlingUnit and the
    /// location objects are not checked here.
    /// </summary>
    private void ValidateRelations()
    {
        if (_documentLineAllocation.ProductId != null && _documentLineAllocation.Product == null) throw new Exception(nameof(_documentLineAllocation.Product));
        if (_documentLineAllocation.LotId != null && _documentLineAllocation.Lot == null) throw new Exception(nameof(_documentLineAllocation.Lot));
        if (_documentLineAllocation.UOMId != null && _documentLineAllocation.UOM == null) throw new Exception(nameof(_documentLineAllocation.UOM));
    }

    public DocumentLineAllocationModel(DocumentLineAllocation documentLineAllocation)
    {
        _documentLineAllocation = documentLineAllocation;

        ValidateRelations();
    }

    public DocumentLineAllocation GetDocumentLineAllocation()
    {
        return _documentLineAllocation;
    }

    public Guid? DocumentLineId
    {
        get => _documentLineAllocation.DocumentLineId;
        set => SetProperty(_documentLineAllocation.DocumentLineId, value, _documentLineAllocation, (u, n) => u.DocumentLineId = n);
    }

    /// <summary>
    /// These properties are read-only: ProductId, LotId and UOMId change only through the Product,
    /// Lot and UOM setters.
    /// </summary>
    public Guid? ProductId
    {
        get => _documentLineAllocation.ProductId;
    }

    public double Quantity
    {
        get => _documentLineAllocation.Quantity;
        set => SetProperty(_documentLineAllocation.Quantity, value, _documentLineAllocation, (u, n) => u.Quantity = n);
    }

    public Guid? LotId
    {
        get => _documentLineAllocation.LotId;
    }

    public Guid? DestinationHandlingUnitId
    {
        get => _documentLineAllocation.DestinationHandlingUnitId;
        // Id properties with their own setters, like this one, are written without touching the
        // matching object.
        set => SetProperty(_documentLineAllocation.DestinationHandlingUnitId, value, _documentLineAllocation, (u, n) => u.DestinationHandlingUnitId = n);
    }

    public Guid? UOMId
    {
        get => _documentLineAllocation.UOMId;
    }

    public Guid? OriginLocationId
    {
        get => _documentLineAllocation.OriginLocationId;
        set => SetProperty(_documentLineAllocation.OriginLocationId, value, _documentLineAllocation, (u, n) => u.OriginLocationId = n);
    }

    public Guid? DestinationLocationId
    {
        get => _documentLineAllocation.DestinationLocationId;
        set => SetProperty(_documentLineAllocation.DestinationLocationId, value, _documentLineAllocation, (u, n) => u.DestinationLocationId = n);
    }

    public Product Product
    {
        get => _documentLineAllocation.Product;
        set
        {
            SetProperty(_documentLineAllocation.Product, value, _documentLineAllocation, (u, n) => u.Product = n);
            // The id is written outside SetProperty, so it is set even when the object is
            // unchanged, and no event is raised for ProductId.
            _documentLineAllocation.ProductId = value?.Id;
        }
    }

    public Location OriginLocation
    {
        get => _documentLineAllocation.OriginLocation;
        set
        {
            SetProperty(_documentLineAllocation.OriginLocation, value, _documentLineAllocation, (u, n) => u.OriginLocation = n);
            _documentLineAllocation.OriginLocationId = value?.Id;

            // OriginName is built from OriginLocation, so bindings to it are told to refresh.
            OnPropertyChanged(nameof(OriginName));
        }
    }

    public Location DestinationLocation
    {
        get => _documentLineAllocation.DestinationLocation;
        // Like OriginLocation, this setter also updates DestinationLocationId.
        set
        {
            SetProperty(_documentLineAllocation.DestinationLocation, value, _documentLineAllocation, (u, n) => u.DestinationLocation = n);
            _documentLineAllocation.DestinationLocationId = value?.Id;
        }
    }

    public Lot Lot
    {
        get => _documentLineAllocation.Lot;
        set
        {
            SetProperty(_documentLineAllocation.Lot, value, _documentLineAllocation, (u, n) => u.Lot = n);
            _documentLineAllocation.LotId = value?.Id;

            OnPropertyChanged(nameof(OriginName));
        }
    }

    public HandlingUnit DestinationHandlingUnit
    {
        get => _documentLineAllocation.DestinationHandlingUnit;
        set => SetProperty(_documentLineAllocation.DestinationHandlingUnit, value, _documentLineAllocation, (u, n) => u.DestinationHandlingUnit = n);
    }

    public HandlingUnit OriginHandlingUnit
    {
        // The null-forgiving operator only silences the compiler; the value can still be null,
        // which OriginName checks for.
        get => _documentLineAllocation.OriginHandlingUnit!;
        set
        {
            SetProperty(_documentLineAllocation.OriginHandlingUnit, value, _documentLineAllocation, (u, n) => u.OriginHandlingUnit = n);
            _documentLineAllocation.OriginHandlingUnitId = value?.Id;

            OnPropertyChanged(nameof(OriginName));
        }
    }

    public UOM UOM
    {
        get => _documentLineAllocation.UOM;
        set
        {
            SetProperty(_documentLineAllocation.UOM, value, _documentLineAllocation, (u, n) => u.UOM = n);
            _documentLineAllocation.UOMId = value?.Id;

            OnPropertyChanged(nameof(OriginName));
        }
    }

    public string OriginName
    {
        get
        {
            // Without an origin location the name is empty, even if a lot or handling unit is set.
            if (OriginLocation == null) return string.Empty;

            var parts = new List<string>() { OriginLocation.Name };
            if (Lot != null) parts.Add(Lot.Code);
            if (OriginHandlingUnit != null) parts.Add(OriginHandlingUnit.LabelCode);

            // For example, location A1 with lot L7 and no handling unit gives "A1 - L7"; adding a
            // handling unit labelled H9 gives "A1 - L7 - H9".
            return string.Join(" - ", parts);
        }
    }

    public void RegenerateLotCode()
    {
    }
}
