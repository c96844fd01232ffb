/*
 * Lets a vehicle's detail screen bind to its plate, model and active flag. Setters write into the
 * wrapped Vehicle and notify only on a real change, and GetVehicle returns that same instance for
 * saving.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

/// <summary>
/// Wraps a Vehicle for its detail screen; each setter writes through to the entity.
/// </summary>
public class VehicleModel : ObservableValidator
{
    private readonly Vehicle _vehicle;

    public VehicleModel()
    {
        _vehicle = new Vehicle();
    }

    public VehicleModel(Vehicle vehicle)
    {
        _vehicle = vehicle;
    }

    public Vehicle GetVehicle() => _vehicle;

    /// <summary>
    /// Read-only here; it changes only through the wrapped entity.
    /// </summary>
    public Guid? Id => _vehicle.Id;

    public string LicensePlate
    {
        get => _vehicle.LicensePlate;
        set => SetProperty(_vehicle.LicensePlate, value, _vehicle, (u, n) => u.LicensePlate = n);
    }

    public string Model
    {
        get => _vehicle.Model;
        set => SetProperty(_vehicle.Model, value, _vehicle, (u, n) => u.Model = n);
    }

    public bool Active
    {
        get => _vehicle.Active;
        set => SetProperty(_vehicle.Active, value, _vehicle, (u, n) => u.Active = n);
    }
}
