/*
 * Presents one BOM line to bindable screens. Each property reads from the wrapped BOMLine, and
 * each setter goes through SetProperty, which stores the value in that same record and raises
 * change notification under the property's own name only when the value differs.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

/// <summary>
/// Wraps a BOMLine; setters write straight into the wrapped record.
/// </summary>
public class BOMLineModel : ObservableValidator
{
    private readonly BOMLine _bOMLine;

    /// <summary>
    /// The parameterless form starts from a fresh BOMLine, so a new model has a record of its own
    /// for GetBOMLine to return.
    /// </summary>
    public BOMLineModel() : this(new BOMLine()) { }

    public BOMLineModel(BOMLine bOMLine)
    {
        _bOMLine = bOMLine;
    }

    public BOMLine GetBOMLine() => _bOMLine;

    public Guid? Id
    {
        get => _bOMLine.Id;
        set => SetProperty(_bOMLine.Id, value, _bOMLine, (e, v) => e.Id = v);
    }

    public Guid? BOMId
    {
        get => _bOMLine.BOMId;
        set => SetProperty(_bOMLine.BOMId, value, _bOMLine, (e, v) => e.BOMId = v);
    }

    public int LineNumber
    {
        get => _bOMLine.LineNumber;
        set => SetProperty(_bOMLine.LineNumber, value, _bOMLine, (e, v) => e.LineNumber = v);
    }

    /// <summary>
    /// ProductId and Product are set independently: assigning Product leaves ProductId as it was,
    /// and the same holds for UOM and UOMId, so the id and the object can name different records.
    /// </summary>
    public Guid? ProductId
    {
        get => _bOMLine.ProductId;
        set => SetProperty(_bOMLine.ProductId, value, _bOMLine, (e, v) => e.ProductId = v);
    }

    public double ProductQuantity
    {
        get => _bOMLine.ProductQuantity;
        set => SetProperty(_bOMLine.ProductQuantity, value, _bOMLine, (e, v) => e.ProductQuantity = v);
    }

    public Guid? UOMId
    {
        get => _bOMLine.UOMId;
        set => SetProperty(_bOMLine.UOMId, value, _bOMLine, (e, v) => e.UOMId = v);
    }

    public Product? Product
    {
        get => _bOMLine.Product;
        set => SetProperty(_bOMLine.Product, value, _bOMLine, (e, v) => e.Product = v);
    }

    public UOM? UOM
    {
        get => _bOMLine.UOM;
        set => SetProperty(_bOMLine.UOM, value, _bOMLine, (e, v) => e.UOM = v);
    }
}
