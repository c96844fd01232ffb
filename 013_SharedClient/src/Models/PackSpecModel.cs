/*
 * Presents a pack spec record to bindable UI code: scalar properties write straight into the
 * record, and its levels are mirrored as an observable collection of level models. The constructor
 * wraps the record's existing levels, then subscribes, so any later change to the collection
 * rebuilds the record's level list from the models.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

/// <summary>
/// Wraps a PackSpec; setters write straight into the wrapped record.
/// </summary>
public class PackSpecModel : ObservableValidator
{
    private readonly PackSpec _packSpec;

    public PackSpecModel() : this(new PackSpec()) { }

    public PackSpecModel(PackSpec packSpec)
    {
        _packSpec = packSpec;
        // A null level list on the record is read as empty, and the record keeps its null until
        // the collection first changes.
        foreach (var x in _packSpec.PackSpecLevels ?? [])
            PackSpecLevels.Add(new PackSpecLevelModel(x));
        // Subscribed after the fill so that loading does not trigger a rebuild. Each change
        // assigns a new list, so an old reference to the record's list stops reflecting edits; for
        // example, removing the first of levels A and B leaves the record holding a fresh list
        // with only B's record.
        PackSpecLevels.CollectionChanged += (_, _) => _packSpec.PackSpecLevels = PackSpecLevels.Select(m => m.GetPackSpecLevel()).ToList();
    }

    public PackSpec GetPackSpec() => _packSpec;

    public Guid? Id
    {
        get => _packSpec.Id;
        set => SetProperty(_packSpec.Id, value, _packSpec, (e, v) => e.Id = v);
    }

    public string Code
    {
        get => _packSpec.Code;
        set => SetProperty(_packSpec.Code, value, _packSpec, (e, v) => e.Code = v);
    }

    public string Name
    {
        get => _packSpec.Name;
        set => SetProperty(_packSpec.Name, value, _packSpec, (e, v) => e.Name = v);
    }

    public Guid? HandlingUnitTypeId
    {
        get => _packSpec.HandlingUnitTypeId;
        set => SetProperty(_packSpec.HandlingUnitTypeId, value, _packSpec, (e, v) => e.HandlingUnitTypeId = v);
    }

    public bool Active
    {
        get => _packSpec.Active;
        set => SetProperty(_packSpec.Active, value, _packSpec, (e, v) => e.Active = v);
    }

    public HandlingUnitType HandlingUnitType
    {
        get => _packSpec.HandlingUnitType;
        set => SetProperty(_packSpec.HandlingUnitType, value, _packSpec, (e, v) => e.HandlingUnitType = v);
    }

    /// <summary>
    /// Lists compare by reference, so adding to the current list in place raises nothing; only
    /// assigning a different list raises change events.
    /// </summary>
    public List<PackSpecOperationType> PackSpecOperationTypes
    {
        get => _packSpec.PackSpecOperationTypes;
        set => SetProperty(_packSpec.PackSpecOperationTypes, value, _packSpec, (e, v) => e.PackSpecOperationTypes = v);
    }

    public List<PackSpecProduct> PackSpecProducts
    {
        get => _packSpec.PackSpecProducts;
        set => SetProperty(_packSpec.PackSpecProducts, value, _packSpec, (e, v) => e.PackSpecProducts = v);
    }

    /// <summary>
    /// The PackSpecLevels as models; every change is written back to the wrapped record's list, in the
    /// collection's order.
    /// </summary>
    public ObservableCollection<PackSpecLevelModel> PackSpecLevels { get; } = [];

    public List<PackSpecWarehouse> PackSpecWarehouses
    {
        get => _packSpec.PackSpecWarehouses;
        set => SetProperty(_packSpec.PackSpecWarehouses, value, _packSpec, (e, v) => e.PackSpecWarehouses = v);
    }
}
