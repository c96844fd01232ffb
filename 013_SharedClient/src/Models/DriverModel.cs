/*
 * Wraps a Driver entity for data binding and writes each edit straight into it. GetDriver returns
 * that same instance. Setting Employee or Vehicle stores both the navigation object and its Id, so
 * the foreign key keeps matching the chosen object. The Id properties themselves are read-only.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

public class DriverModel : ObservableValidator
{
    private readonly Driver _driver;

    public DriverModel()
    {
        _driver = new Driver();
    }

    public DriverModel(Driver driver)
    {
        _driver = driver;
    }

    public Driver GetDriver() => _driver;

    public Guid? Id => _driver.Id;

    public string? Name
    {
        get => _driver.Name;
        set => SetProperty(_driver.Name, value, _driver, (u, n) => u.Name = n);
    }

    public bool Active
    {
        get => _driver.Active;
        set => SetProperty(_driver.Active, value, _driver, (u, n) => u.Active = n);
    }

    public Guid? EmployeeId => _driver.EmployeeId;

    public Guid? VehicleId => _driver.VehicleId;

    public Employee? Employee
    {
        get => _driver.Employee;
        set
        {
            SetProperty(_driver.Employee, value, _driver, (u, n) => u.Employee = n);
            // EmployeeId becomes null when Employee is cleared. Its change is raised under the
            // name Employee, not EmployeeId.
            SetProperty(_driver.EmployeeId, value?.Id, _driver, (u, n) => u.EmployeeId = n, nameof(Employee));
        }
    }

    public Vehicle? Vehicle
    {
        get => _driver.Vehicle;
        set
        {
            SetProperty(_driver.Vehicle, value, _driver, (u, n) => u.Vehicle = n);
            // This mirrors the Employee setter: VehicleId follows the chosen Vehicle's Id, and the
            // change is announced as Vehicle.
            SetProperty(_driver.VehicleId, value?.Id, _driver, (u, n) => u.VehicleId = n, nameof(Vehicle));
        }
    }
}
