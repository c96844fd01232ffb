/*
 * Presents a BOM and its lines for editing. Scalar setters write through to the wrapped record via
 * SetProperty, and Lines keeps one BOMLineModel per record line.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

/// <summary>
/// Wraps a BOM; setters write straight into the wrapped record.
/// </summary>
public class BOMModel : ObservableValidator
{
    private readonly BOM _bom;

    public BOMModel() : this(new BOM()) { }

    public BOMModel(BOM bom)
    {
        _bom = bom;
        // A null list on the record counts as empty; this fill runs before the handler below is
        // attached, so construction leaves the record's own list untouched.
        foreach (var x in _bom.Lines ?? [])
            Lines.Add(new BOMLineModel(x));
        // Each collection change replaces the record's list with a new list in collection order;
        // for example, adding a model to two lines yields three BOMLines. Edits inside a line
        // model need no resync, since they write into a BOMLine already in the list.
        Lines.CollectionChanged += (_, _) => _bom.Lines = Lines.Select(m => m.GetBOMLine()).ToList();
    }

    public BOM GetBOM() => _bom;

    public Guid? Id
    {
        get => _bom.Id;
        set => SetProperty(_bom.Id, value, _bom, (e, v) => e.Id = v);
    }

    public string Name
    {
        get => _bom.Name;
        set => SetProperty(_bom.Name, value, _bom, (e, v) => e.Name = v);
    }

    public int BaseQuantity
    {
        get => _bom.BaseQuantity;
        set => SetProperty(_bom.BaseQuantity, value, _bom, (e, v) => e.BaseQuantity = v);
    }

    public int FreshEggQuantity
    {
        get => _bom.FreshEggQuantity;
        set => SetProperty(_bom.FreshEggQuantity, value, _bom, (e, v) => e.FreshEggQuantity = v);
    }

    public Guid? ActivityStatusId
    {
        get => _bom.ActivityStatusId;
        set => SetProperty(_bom.ActivityStatusId, value, _bom, (e, v) => e.ActivityStatusId = v);
    }

    public Guid ProductId
    {
        get => _bom.ProductId;
        set => SetProperty(_bom.ProductId, value, _bom, (e, v) => e.ProductId = v);
    }

    public ActivityStatus? ActivityStatus
    {
        get => _bom.ActivityStatus;
        set => SetProperty(_bom.ActivityStatus, value, _bom, (e, v) => e.ActivityStatus = v);
    }

    /// <summary>
    /// The lines as models; every change is written back to the wrapped record's list, in the
    /// collection's order.
    /// </summary>
    public ObservableCollection<BOMLineModel> Lines { get; } = [];
}
