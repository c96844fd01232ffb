/*
 * Presents a Location for its edit screen. Every property reads the wrapped record and writes
 * through SetProperty, which stores the value and raises change notification under the property's
 * name only when the value differs by default equality. Nothing here links ids to objects or
 * checks rules: ParentId, TypeId and CountryId change independently of Parent, Type and Country.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

/// <summary>
/// Wraps a Location; setters write straight into the wrapped record.
/// </summary>
public class LocationModel : ObservableValidator
{
    private readonly Location _location;

    public LocationModel() : this(new Location()) { }

    /// <summary>
    /// The given record is kept by reference, so setters edit it in place and GetLocation returns
    /// that same object with the edits.
    /// </summary>
    public LocationModel(Location location)
    {
        _location = location;
    }

    public Location GetLocation() => _location;

    public Guid? Id
    {
        get => _location.Id;
        set => SetProperty(_location.Id, value, _location, (e, v) => e.Id = v);
    }

    /// <summary>
    /// Setting ParentId neither loads nor changes Parent, and setting Parent leaves ParentId alone,
    /// so after setting only one the record's id and object can name different locations.
    /// </summary>
    public Guid? ParentId
    {
        get => _location.ParentId;
        set => SetProperty(_location.ParentId, value, _location, (e, v) => e.ParentId = v);
    }

    public Guid? TypeId
    {
        get => _location.TypeId;
        set => SetProperty(_location.TypeId, value, _location, (e, v) => e.TypeId = v);
    }

    public string Name
    {
        get => _location.Name;
        set => SetProperty(_location.Name, value, _location, (e, v) => e.Name = v);
    }

    public string Code
    {
        get => _location.Code;
        set => SetProperty(_location.Code, value, _location, (e, v) => e.Code = v);
    }

    public string EggProducerCode
    {
        get => _location.EggProducerCode;
        set => SetProperty(_location.EggProducerCode, value, _location, (e, v) => e.EggProducerCode = v);
    }

    public string PackingCentreCode
    {
        get => _location.PackingCentreCode;
        set => SetProperty(_location.PackingCentreCode, value, _location, (e, v) => e.PackingCentreCode = v);
    }

    public string Address
    {
        get => _location.Address;
        set => SetProperty(_location.Address, value, _location, (e, v) => e.Address = v);
    }

    public string City
    {
        get => _location.City;
        set => SetProperty(_location.City, value, _location, (e, v) => e.City = v);
    }

    public bool Active
    {
        get => _location.Active;
        set => SetProperty(_location.Active, value, _location, (e, v) => e.Active = v);
    }

    /// <summary>
    /// These capability flags are independent booleans; the model sets no rule between them or with
    /// IsVirtual.
    /// </summary>
    public bool CanReceiveEggs
    {
        get => _location.CanReceiveEggs;
        set => SetProperty(_location.CanReceiveEggs, value, _location, (e, v) => e.CanReceiveEggs = v);
    }

    public bool CanStoreFinishedProducts
    {
        get => _location.CanStoreFinishedProducts;
        set => SetProperty(_location.CanStoreFinishedProducts, value, _location, (e, v) => e.CanStoreFinishedProducts = v);
    }

    public bool CanSupplyProductionComponents
    {
        get => _location.CanSupplyProductionComponents;
        set => SetProperty(_location.CanSupplyProductionComponents, value, _location, (e, v) => e.CanSupplyProductionComponents = v);
    }

    public Guid? CountryId
    {
        get => _location.CountryId;
        set => SetProperty(_location.CountryId, value, _location, (e, v) => e.CountryId = v);
    }

    public string PostalCode
    {
        get => _location.PostalCode;
        set => SetProperty(_location.PostalCode, value, _location, (e, v) => e.PostalCode = v);
    }

    public bool IsVirtual
    {
        get => _location.IsVirtual;
        set => SetProperty(_location.IsVirtual, value, _location, (e, v) => e.IsVirtual = v);
    }

    /// <summary>
    /// Parent, Type and Country are assigned as given, null included, with no lookup.
    /// </summary>
    public Location Parent
    {
        get => _location.Parent;
        set => SetProperty(_location.Parent, value, _location, (e, v) => e.Parent = v);
    }

    public LocationType Type
    {
        get => _location.Type;
        set => SetProperty(_location.Type, value, _location, (e, v) => e.Type = v);
    }

    public Country Country
    {
        get => _location.Country;
        set => SetProperty(_location.Country, value, _location, (e, v) => e.Country = v);
    }

    /// <summary>
    /// The list is compared by reference: assigning the same list instance raises nothing, and
    /// adding or removing items in place raises no notification, so a bound view sees a change only
    /// when a new list is assigned. Terminals behaves the same way.
    /// </summary>
    public List<Location> Children
    {
        get => _location.Children;
        set => SetProperty(_location.Children, value, _location, (e, v) => e.Children = v);
    }

    public List<Terminal> Terminals
    {
        get => _location.Terminals;
        set => SetProperty(_location.Terminals, value, _location, (e, v) => e.Terminals = v);
    }
}
