/*
 * Presents one pack spec product record to bindable UI code. Each property reads the wrapped
 * record and writes back through SetProperty, so GetPackSpecProduct returns the same record with
 * every edit already applied. Setting a value equal to the current one leaves the record alone and
 * raises no events.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

/// <summary>
/// Wraps a PackSpecProduct; setters write straight into the wrapped record.
/// </summary>
public class PackSpecProductModel : ObservableValidator
{
    private readonly PackSpecProduct _packSpecProduct;

    /// <summary>
    /// Starts from a new, empty record; the other constructor keeps the record it is given as is
    /// and does not copy it.
    /// </summary>
    public PackSpecProductModel() : this(new PackSpecProduct()) { }

    public PackSpecProductModel(PackSpecProduct packSpecProduct)
    {
        _packSpecProduct = packSpecProduct;
    }

    public PackSpecProduct GetPackSpecProduct() => _packSpecProduct;

    public Guid? Id
    {
        get => _packSpecProduct.Id;
        // The setters use the overload without a validate flag, so they raise PropertyChanging and
        // PropertyChanged but run no validation.
        set => SetProperty(_packSpecProduct.Id, value, _packSpecProduct, (e, v) => e.Id = v);
    }

    public Guid? PackSpecId
    {
        get => _packSpecProduct.PackSpecId;
        set => SetProperty(_packSpecProduct.PackSpecId, value, _packSpecProduct, (e, v) => e.PackSpecId = v);
    }

    public Guid? ProductId
    {
        get => _packSpecProduct.ProductId;
        set => SetProperty(_packSpecProduct.ProductId, value, _packSpecProduct, (e, v) => e.ProductId = v);
    }

    public double Quantity
    {
        get => _packSpecProduct.Quantity;
        set => SetProperty(_packSpecProduct.Quantity, value, _packSpecProduct, (e, v) => e.Quantity = v);
    }

    /// <summary>
    /// Stored as given: nothing here derives TotalQuantity from Quantity, and each keeps its own
    /// unit id.
    /// </summary>
    public double TotalQuantity
    {
        get => _packSpecProduct.TotalQuantity;
        set => SetProperty(_packSpecProduct.TotalQuantity, value, _packSpecProduct, (e, v) => e.TotalQuantity = v);
    }

    public Guid? QuantityUOMId
    {
        get => _packSpecProduct.QuantityUOMId;
        set => SetProperty(_packSpecProduct.QuantityUOMId, value, _packSpecProduct, (e, v) => e.QuantityUOMId = v);
    }

    public Guid? TotalQuantityUOMId
    {
        get => _packSpecProduct.TotalQuantityUOMId;
        set => SetProperty(_packSpecProduct.TotalQuantityUOMId, value, _packSpecProduct, (e, v) => e.TotalQuantityUOMId = v);
    }

    /// <summary>
    /// Navigation objects and their ids are independent here: setting PackSpec, Product or either
    /// UOM leaves the matching id unchanged.
    /// </summary>
    public PackSpec PackSpec
    {
        get => _packSpecProduct.PackSpec;
        set => SetProperty(_packSpecProduct.PackSpec, value, _packSpecProduct, (e, v) => e.PackSpec = v);
    }

    public Product Product
    {
        get => _packSpecProduct.Product;
        set => SetProperty(_packSpecProduct.Product, value, _packSpecProduct, (e, v) => e.Product = v);
    }

    public string Name
    {
        get => _packSpecProduct.Name;
        set => SetProperty(_packSpecProduct.Name, value, _packSpecProduct, (e, v) => e.Name = v);
    }

    public UOM QuantityUOM
    {
        get => _packSpecProduct.QuantityUOM;
        set => SetProperty(_packSpecProduct.QuantityUOM, value, _packSpecProduct, (e, v) => e.QuantityUOM = v);
    }

    public UOM TotalQuantityUOM
    {
        get => _packSpecProduct.TotalQuantityUOM;
        set => SetProperty(_packSpecProduct.TotalQuantityUOM, value, _packSpecProduct, (e, v) => e.TotalQuantityUOM = v);
    }
}
