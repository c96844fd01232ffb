using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

/// <summary>
/// Wraps an Employee for its detail screen; each setter writes through to the entity.
/// </summary>
public class EmployeeModel : ObservableValidator
{
    private readonly Employee _employee;

    public EmployeeModel()
    {
        _employee = new Employee();
    }

    public EmployeeModel(Employee employee)
    {
        _employee = employee;
    }

    public Employee GetEmployee() => _employee;

    public Guid? Id => _employee.Id;

    public string Code
    {
        get => _employee.Code;
        set => SetProperty(_employee.Code, value, _employee, (u, n) => u.Code = n);
    }

    public string Name
    {
        get => _employee.Name;
        set => SetProperty(_employee.Name, value, _employee, (u, n) => u.Name = n);
    }

    public string WorkEmail
    {
        get => _employee.WorkEmail;
        set => SetProperty(_employee.WorkEmail, value, _employee, (u, n) => u.WorkEmail = n);
    }

    public bool IsActive
    {
        get => _employee.IsActive;
        set => SetProperty(_employee.IsActive, value, _employee, (u, n) => u.IsActive = n);
    }

    public User? User
    {
        get => _employee.User;
        set
        {
            SetProperty(_employee.User, value, _employee, (u, n) => u.User = n);
            // The id follows the user picked, as DriverModel does with its Employee and Vehicle.
            SetProperty(_employee.UserId, value?.Id, _employee, (u, n) => u.UserId = n, nameof(User));
        }
    }
}
