using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

/// <summary>
/// Wraps a User for its detail screen; each setter writes through to the entity. The password is not here: the view model hashes what is typed and sets it on save.
/// </summary>
public class UserModel : ObservableValidator
{
    private readonly User _user;

    public UserModel()
    {
        _user = new User();
    }

    public UserModel(User user)
    {
        _user = user;
    }

    public User GetUser() => _user;

    public Guid? Id => _user.Id;

    public string Username
    {
        get => _user.Username;
        set => SetProperty(_user.Username, value, _user, (u, n) => u.Username = n);
    }

    public string Name
    {
        get => _user.Name;
        set => SetProperty(_user.Name, value, _user, (u, n) => u.Name = n);
    }

    public string Email
    {
        get => _user.Email;
        set => SetProperty(_user.Email, value, _user, (u, n) => u.Email = n);
    }

    public string PinCode
    {
        get => _user.PinCode;
        set => SetProperty(_user.PinCode, value, _user, (u, n) => u.PinCode = n);
    }

    public bool Active
    {
        get => _user.Active;
        set => SetProperty(_user.Active, value, _user, (u, n) => u.Active = n);
    }
}
