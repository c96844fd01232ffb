using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

/// <summary>
/// Wraps a PackSpecLevel; setters write straight into the wrapped record.
/// </summary>
public class PackSpecLevelModel : ObservableValidator
{
    private readonly PackSpecLevel _packSpecLevel;

    public PackSpecLevelModel() : this(new PackSpecLevel()) { }

    public PackSpecLevelModel(PackSpecLevel packSpecLevel)
    {
        _packSpecLevel = packSpecLevel;
        foreach (var x in _packSpecLevel.PackSpecMaterials ?? [])
            PackSpecMaterials.Add(new PackSpecMaterialModel(x, this));
        PackSpecMaterials.CollectionChanged += (_, _) => _packSpecLevel.PackSpecMaterials = PackSpecMaterials.Select(m => m.GetPackSpecMaterial()).ToList();
    }

    public PackSpecLevel GetPackSpecLevel() => _packSpecLevel;

    public Guid? Id
    {
        get => _packSpecLevel.Id;
        set => SetProperty(_packSpecLevel.Id, value, _packSpecLevel, (e, v) => e.Id = v);
    }

    public Guid? PackSpecId
    {
        get => _packSpecLevel.PackSpecId;
        set => SetProperty(_packSpecLevel.PackSpecId, value, _packSpecLevel, (e, v) => e.PackSpecId = v);
    }

    public int LevelNumber
    {
        get => _packSpecLevel.LevelNumber;
        set => SetProperty(_packSpecLevel.LevelNumber, value, _packSpecLevel, (e, v) => e.LevelNumber = v);
    }

    public PackSpec PackSpec
    {
        get => _packSpecLevel.PackSpec;
        set => SetProperty(_packSpecLevel.PackSpec, value, _packSpecLevel, (e, v) => e.PackSpec = v);
    }

    /// <summary>
    /// The level's materials as models that know this level; every change is written back to the
    /// wrapped record's list, in the collection's order.
    /// </summary>
    public ObservableCollection<PackSpecMaterialModel> PackSpecMaterials { get; } = [];
}
