/*
 * Presents a product packaging record to bindable UI code: scalar edits are written straight into
 * it, and its lines are mirrored as an observable collection of line models. The constructor wraps
 * the loaded lines first and then subscribes, so each later add, remove, move or replace rebuilds
 * the record's line list from the models in collection order.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

/// <summary>
/// Wraps a ProductPackaging; setters write straight into the wrapped record.
/// </summary>
public class ProductPackagingModel : ObservableValidator
{
    private readonly ProductPackaging _productPackaging;

    public ProductPackagingModel() : this(new ProductPackaging()) { }

    public ProductPackagingModel(ProductPackaging productPackaging)
    {
        _productPackaging = productPackaging;
        // A null line list on the record is read as empty, and it stays null on the record until
        // the collection first changes.
        foreach (var x in _productPackaging.ProductPackagingLines ?? [])
            ProductPackagingLines.Add(new ProductPackagingLineModel(x));
        // Each change assigns a brand new list. For example, appending a line model to two
        // existing ones leaves the record holding a new three-item list, and any reference to the
        // old list misses the new line.
        ProductPackagingLines.CollectionChanged += (_, _) => _productPackaging.ProductPackagingLines = ProductPackagingLines.Select(m => m.GetProductPackagingLine()).ToList();
    }

    public ProductPackaging GetProductPackaging() => _productPackaging;

    public Guid? Id
    {
        get => _productPackaging.Id;
        set => SetProperty(_productPackaging.Id, value, _productPackaging, (e, v) => e.Id = v);
    }

    public Guid? ProductId
    {
        get => _productPackaging.ProductId;
        set => SetProperty(_productPackaging.ProductId, value, _productPackaging, (e, v) => e.ProductId = v);
    }

    public string Name
    {
        get => _productPackaging.Name;
        set => SetProperty(_productPackaging.Name, value, _productPackaging, (e, v) => e.Name = v);
    }

    public double Quantity
    {
        get => _productPackaging.Quantity;
        set => SetProperty(_productPackaging.Quantity, value, _productPackaging, (e, v) => e.Quantity = v);
    }

    public string GTIN
    {
        get => _productPackaging.GTIN;
        set => SetProperty(_productPackaging.GTIN, value, _productPackaging, (e, v) => e.GTIN = v);
    }

    public Product Product
    {
        get => _productPackaging.Product;
        set => SetProperty(_productPackaging.Product, value, _productPackaging, (e, v) => e.Product = v);
    }

    /// <summary>
    /// The ProductPackagingLines as models; every change is written back to the wrapped record's list, in the
    /// collection's order.
    /// </summary>
    public ObservableCollection<ProductPackagingLineModel> ProductPackagingLines { get; } = [];
}
