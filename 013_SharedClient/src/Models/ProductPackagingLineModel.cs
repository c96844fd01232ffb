/*
 * Presents one product packaging line record to bindable UI code. Each property reads the wrapped
 * record and writes back through SetProperty, so GetProductPackagingLine returns that same record
 * with edits applied, and an unchanged value raises no events.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

/// <summary>
/// Wraps a ProductPackagingLine; setters write straight into the wrapped record.
/// </summary>
public class ProductPackagingLineModel : ObservableValidator
{
    private readonly ProductPackagingLine _productPackagingLine;

    /// <summary>
    /// Starts from a new, empty line; the other constructor keeps the line it is given as is, which
    /// lets ProductPackagingModel put that very record back into its parent's list.
    /// </summary>
    public ProductPackagingLineModel() : this(new ProductPackagingLine()) { }

    public ProductPackagingLineModel(ProductPackagingLine productPackagingLine)
    {
        _productPackagingLine = productPackagingLine;
    }

    public ProductPackagingLine GetProductPackagingLine() => _productPackagingLine;

    public Guid? Id
    {
        get => _productPackagingLine.Id;
        // The setters use the overload without a validate flag, so only change notifications are
        // raised and no validation runs.
        set => SetProperty(_productPackagingLine.Id, value, _productPackagingLine, (e, v) => e.Id = v);
    }

    public Guid? ProductPackagingId
    {
        get => _productPackagingLine.ProductPackagingId;
        set => SetProperty(_productPackagingLine.ProductPackagingId, value, _productPackagingLine, (e, v) => e.ProductPackagingId = v);
    }

    public Guid? ProductId
    {
        get => _productPackagingLine.ProductId;
        set => SetProperty(_productPackagingLine.ProductId, value, _productPackagingLine, (e, v) => e.ProductId = v);
    }

    public double Quantity
    {
        get => _productPackagingLine.Quantity;
        set => SetProperty(_productPackagingLine.Quantity, value, _productPackagingLine, (e, v) => e.Quantity = v);
    }

    public Guid? UOMId
    {
        get => _productPackagingLine.UOMId;
        set => SetProperty(_productPackagingLine.UOMId, value, _productPackagingLine, (e, v) => e.UOMId = v);
    }

    /// <summary>
    /// Navigation objects are independent of their ids: setting ProductPackaging, Product or UOM
    /// leaves the matching id unchanged.
    /// </summary>
    public ProductPackaging ProductPackaging
    {
        get => _productPackagingLine.ProductPackaging;
        set => SetProperty(_productPackagingLine.ProductPackaging, value, _productPackagingLine, (e, v) => e.ProductPackaging = v);
    }

    public Product Product
    {
        get => _productPackagingLine.Product;
        set => SetProperty(_productPackagingLine.Product, value, _productPackagingLine, (e, v) => e.Product = v);
    }

    public UOM UOM
    {
        get => _productPackagingLine.UOM;
        set => SetProperty(_productPackagingLine.UOM, value, _productPackagingLine, (e, v) => e.UOM = v);
    }
}
