/*
 * Presents a HandlingUnitType on an edit screen. Reads come from the wrapped record, and each
 * setter writes into it through SetProperty, raising change notification only when the new value
 * differs.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

/// <summary>
/// Wraps a HandlingUnitType; setters write straight into the wrapped record.
/// </summary>
public class HandlingUnitTypeModel : ObservableValidator
{
    private readonly HandlingUnitType _handlingUnitType;

    /// <summary>
    /// A new model gets a fresh record, so GetHandlingUnitType returns what a create screen edited;
    /// the other form edits the given record in place, with no copy.
    /// </summary>
    public HandlingUnitTypeModel() : this(new HandlingUnitType()) { }

    public HandlingUnitTypeModel(HandlingUnitType handlingUnitType)
    {
        _handlingUnitType = handlingUnitType;
    }

    public HandlingUnitType GetHandlingUnitType() => _handlingUnitType;

    public Guid? Id
    {
        get => _handlingUnitType.Id;
        set => SetProperty(_handlingUnitType.Id, value, _handlingUnitType, (e, v) => e.Id = v);
    }

    public string Code
    {
        get => _handlingUnitType.Code;
        set => SetProperty(_handlingUnitType.Code, value, _handlingUnitType, (e, v) => e.Code = v);
    }

    public string Name
    {
        get => _handlingUnitType.Name;
        set => SetProperty(_handlingUnitType.Name, value, _handlingUnitType, (e, v) => e.Name = v);
    }

    public bool Active
    {
        get => _handlingUnitType.Active;
        set => SetProperty(_handlingUnitType.Active, value, _handlingUnitType, (e, v) => e.Active = v);
    }
}
