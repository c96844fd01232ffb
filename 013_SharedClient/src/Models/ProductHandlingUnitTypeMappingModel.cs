/*
 * Presents one product-to-handling-unit-type mapping record to bindable UI code, reading each
 * property from the wrapped record and writing changes back through SetProperty. The record is the
 * only store, so GetProductHandlingUnitTypeMapping returns it with edits applied, and assigning an
 * unchanged value raises no events.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

/// <summary>
/// Wraps a ProductHandlingUnitTypeMapping; setters write straight into the wrapped record.
/// </summary>
public class ProductHandlingUnitTypeMappingModel : ObservableValidator
{
    private readonly ProductHandlingUnitTypeMapping _productHandlingUnitTypeMapping;

    /// <summary>
    /// Starts from a new, empty record; the other constructor keeps the record it is given as is
    /// and does not copy it.
    /// </summary>
    public ProductHandlingUnitTypeMappingModel() : this(new ProductHandlingUnitTypeMapping()) { }

    public ProductHandlingUnitTypeMappingModel(ProductHandlingUnitTypeMapping productHandlingUnitTypeMapping)
    {
        _productHandlingUnitTypeMapping = productHandlingUnitTypeMapping;
    }

    public ProductHandlingUnitTypeMapping GetProductHandlingUnitTypeMapping() => _productHandlingUnitTypeMapping;

    public Guid? Id
    {
        get => _productHandlingUnitTypeMapping.Id;
        // No validation runs on assignment, because the SetProperty overload used here has no
        // validate flag; only change notifications are raised.
        set => SetProperty(_productHandlingUnitTypeMapping.Id, value, _productHandlingUnitTypeMapping, (e, v) => e.Id = v);
    }

    public Guid? ProductId
    {
        get => _productHandlingUnitTypeMapping.ProductId;
        set => SetProperty(_productHandlingUnitTypeMapping.ProductId, value, _productHandlingUnitTypeMapping, (e, v) => e.ProductId = v);
    }

    public Guid? HandlingUnitTypeId
    {
        get => _productHandlingUnitTypeMapping.HandlingUnitTypeId;
        set => SetProperty(_productHandlingUnitTypeMapping.HandlingUnitTypeId, value, _productHandlingUnitTypeMapping, (e, v) => e.HandlingUnitTypeId = v);
    }

    public Guid? UOMId
    {
        get => _productHandlingUnitTypeMapping.UOMId;
        set => SetProperty(_productHandlingUnitTypeMapping.UOMId, value, _productHandlingUnitTypeMapping, (e, v) => e.UOMId = v);
    }

    public double Quantity
    {
        get => _productHandlingUnitTypeMapping.Quantity;
        // The quantity is stored as given, with its unit in UOMId; nothing here checks its range.
        set => SetProperty(_productHandlingUnitTypeMapping.Quantity, value, _productHandlingUnitTypeMapping, (e, v) => e.Quantity = v);
    }

    /// <summary>
    /// Assigning a navigation object does not set its id: setting Product, HandlingUnitType or UOM
    /// leaves ProductId, HandlingUnitTypeId or UOMId as they were.
    /// </summary>
    public Product Product
    {
        get => _productHandlingUnitTypeMapping.Product;
        set => SetProperty(_productHandlingUnitTypeMapping.Product, value, _productHandlingUnitTypeMapping, (e, v) => e.Product = v);
    }

    public HandlingUnitType HandlingUnitType
    {
        get => _productHandlingUnitTypeMapping.HandlingUnitType;
        set => SetProperty(_productHandlingUnitTypeMapping.HandlingUnitType, value, _productHandlingUnitTypeMapping, (e, v) => e.HandlingUnitType = v);
    }

    public UOM UOM
    {
        get => _productHandlingUnitTypeMapping.UOM;
        set => SetProperty(_productHandlingUnitTypeMapping.UOM, value, _productHandlingUnitTypeMapping, (e, v) => e.UOM = v);
    }
}
