/*
 * Presents a unit of measure to bindable screens. Each property reads the wrapped UOM, and each
 * setter writes into it through SetProperty, which skips the write and raises no notification when
 * the new value equals the old. GetUom returns that same instance, so edits are already in it when
 * it is saved.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

/// <summary>
/// Wraps a UOM; setters write straight into the wrapped record.
/// </summary>
public class UOMModel : ObservableValidator
{
    private readonly UOM _uom;

    public UOMModel() : this(new UOM()) { }

    public UOMModel(UOM uOM)
    {
        _uom = uOM;
    }

    public UOM GetUom() => _uom;

    /// <summary>The unit the system itself relies on (UOM.BaseUnitId); it cannot be deleted.</summary>
    public bool IsSystemBaseUnit => _uom.Id == UOM.BaseUnitId;

    /// <summary>
    /// Setting Id raises a change for Id only; IsSystemBaseUnit, worked out from Id on each read,
    /// gets no notification of its own.
    /// </summary>
    public Guid? Id
    {
        get => _uom.Id;
        set => SetProperty(_uom.Id, value, _uom, (e, v) => e.Id = v);
    }

    public string Name
    {
        get => _uom.Name;
        set => SetProperty(_uom.Name, value, _uom, (e, v) => e.Name = v);
    }

    public string Abbreviation
    {
        get => _uom.Abbreviation;
        set => SetProperty(_uom.Abbreviation, value, _uom, (e, v) => e.Abbreviation = v);
    }

    public double Factor
    {
        get => _uom.Factor;
        set => SetProperty(_uom.Factor, value, _uom, (e, v) => e.Factor = v);
    }

    public bool IsReferenceUnit
    {
        get => _uom.IsReferenceUnit;
        set => SetProperty(_uom.IsReferenceUnit, value, _uom, (e, v) => e.IsReferenceUnit = v);
    }

    public bool Active
    {
        get => _uom.Active;
        set => SetProperty(_uom.Active, value, _uom, (e, v) => e.Active = v);
    }

    /// <summary>
    /// CategoryId and Category are set apart: setting one leaves the other as it was here.
    /// </summary>
    public Guid? CategoryId
    {
        get => _uom.CategoryId;
        set => SetProperty(_uom.CategoryId, value, _uom, (e, v) => e.CategoryId = v);
    }

    public UOMCategory Category
    {
        get => _uom.Category;
        set => SetProperty(_uom.Category, value, _uom, (e, v) => e.Category = v);
    }
}
