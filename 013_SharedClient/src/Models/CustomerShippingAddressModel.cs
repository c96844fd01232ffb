/*
 * Wraps a CustomerShippingAddress entity for binding, reading each value from the entity and
 * writing edits back through SetProperty, so change events fire only on real changes.
 * CustomerModel creates these wrappers and uses GetCustomerShippingAddress to put the same entity
 * instance into the customer's list.
 */
using CommunityToolkit.Mvvm.ComponentModel;

using Shared.Data.Entities;

using System.Runtime.CompilerServices;

namespace Shared.Client.Models;

public class CustomerShippingAddressModel : ObservableValidator
{
    private readonly CustomerShippingAddress _customerShippingAddress;

    /// <summary>
    /// Wraps a new entity; adding this wrapper to CustomerModel's address collection is what puts
    /// the entity into the customer's list.
    /// </summary>
    public CustomerShippingAddressModel()
        : this(new CustomerShippingAddress())
    {
    }

    public CustomerShippingAddressModel(CustomerShippingAddress customerShippingAddress)
    {
        _customerShippingAddress = customerShippingAddress;
    }

    public CustomerShippingAddress GetCustomerShippingAddress()
    {
        return _customerShippingAddress;
    }

    public Guid? Id
    {
        get => _customerShippingAddress.Id;
    }

    public string Name
    {
        get => _customerShippingAddress.Name;
        set => SetProperty(_customerShippingAddress.Name, value, _customerShippingAddress, (u, n) => u.Name = n);
    }

    public string Address
    {
        get => _customerShippingAddress.Address;
        set => SetProperty(_customerShippingAddress.Address, value, _customerShippingAddress, (u, n) => u.Address = n);
    }

    public string Address2
    {
        get => _customerShippingAddress.Address2;
        set => SetProperty(_customerShippingAddress.Address2, value, _customerShippingAddress, (u, n) => u.Address2 = n);
    }

    public string City
    {
        get => _customerShippingAddress.City;
        set => SetProperty(_customerShippingAddress.City, value, _customerShippingAddress, (u, n) => u.City = n);
    }

    public string PostalCode
    {
        get => _customerShippingAddress.PostalCode;
        set => SetProperty(_customerShippingAddress.PostalCode, value, _customerShippingAddress, (u, n) => u.PostalCode = n);
    }

    /// <summary>
    /// There is no setter; the id follows the Country setter.
    /// </summary>
    public Guid? CountryId
    {
        get => _customerShippingAddress.CountryId;
    }

    public Country Country
    {
        get => _customerShippingAddress.Country;
        set
        {
            // Setting Country also writes its Id, or null when it is cleared; both notifications
            // carry the name Country.
            SetProperty(_customerShippingAddress.Country, value, _customerShippingAddress, (u, n) => u.Country = n);
            SetProperty(_customerShippingAddress.CountryId, value?.Id, _customerShippingAddress, (u, n) => u.CountryId = n);
        }
    }
}
