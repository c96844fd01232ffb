/*
 * Wraps an EggSize entity for binding. Code, Name and the two weight limits write straight into it
 * with change notifications, and GetEggSize returns that same instance.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

public class EggSizeModel : ObservableValidator
{
    private readonly EggSize _eggSize;

    public EggSizeModel() : this(new EggSize()) { }

    public EggSizeModel(EggSize eggSize)
    {
        _eggSize = eggSize;
    }

    public EggSize GetEggSize() => _eggSize;

    public Guid? Id => _eggSize.Id;

    public string? Code
    {
        get => _eggSize.Code;
        set => SetProperty(_eggSize.Code, value, _eggSize, (u, n) => u.Code = n);
    }

    public string? Name
    {
        get => _eggSize.Name;
        set => SetProperty(_eggSize.Name, value, _eggSize, (u, n) => u.Name = n);
    }

    public double MinWeight
    {
        get => _eggSize.MinWeight;
        set => SetProperty(_eggSize.MinWeight, value, _eggSize, (u, n) => u.MinWeight = n);
    }

    /// <summary>
    /// Unlike MinWeight, MaxWeight is nullable, so the entity can hold no maximum. SetProperty
    /// counts a move between null and a number as a change.
    /// </summary>
    public double? MaxWeight
    {
        get => _eggSize.MaxWeight;
        set => SetProperty(_eggSize.MaxWeight, value, _eggSize, (u, n) => u.MaxWeight = n);
    }
}
