/*
 * Wraps a Customer entity for data binding: each editable property reads straight from the entity
 * and writes back through SetProperty, which stores the value and raises change events only when
 * the value differs. Shipping addresses appear as a collection of CustomerShippingAddressModel
 * wrappers, and a CollectionChanged handler keeps the entity's own list in step with edits to that
 * collection. No copy is made, so GetCustomer returns the same instance with every edit already
 * applied.
 */
using CommunityToolkit.Mvvm.ComponentModel;

using Shared.Data.Entities;

using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace Shared.Client.Models;

public class CustomerModel : ObservableValidator
{
    private readonly Customer _customer;

    public CustomerModel()
        : this(new Customer())
    {
    }

    public ObservableCollection<CustomerShippingAddressModel> CustomerShippingAddresses { get; } = [];

    public CustomerModel(Customer customer)
    {
        _customer = customer;

        CustomerShippingAddresses.Clear();
        // A null address list on the entity is treated as empty, and each existing entity is
        // wrapped without touching the entity's list.
        foreach (CustomerShippingAddress item in _customer.CustomerShippingAddresses ?? [])
        {
            CustomerShippingAddresses.Add(new CustomerShippingAddressModel(item));
        }
        // The handler is subscribed only after the initial fill, so the Add calls above do not
        // echo back and add each address to the entity a second time.
        CustomerShippingAddresses.CollectionChanged += CustomerShippingAddresses_CollectionChanged;
    }

    private void CustomerShippingAddresses_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        // A null entity list is created on the first change, so the Clear, Add and Remove calls
        // below have a target.
        if (_customer.CustomerShippingAddresses is null)
        {
            _customer.CustomerShippingAddresses = [];
        }

        // Clear on the collection raises Reset without OldItems, so the entity list has to be
        // emptied here rather than in the removal loop.
        if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
        {
            _customer.CustomerShippingAddresses.Clear();
        }

        // For a Replace both item lists are set, so the new entity is added before the old one is
        // removed.
        if (e.NewItems is not null)
        {
            foreach (CustomerShippingAddressModel newItem in e.NewItems)
            {
                _customer.CustomerShippingAddresses.Add(newItem.GetCustomerShippingAddress());
            }
        }

        if (e.OldItems is not null)
        {
            foreach (CustomerShippingAddressModel oldItem in e.OldItems)
            {
                _customer.CustomerShippingAddresses.Remove(oldItem.GetCustomerShippingAddress());
            }
        }
    }

    public Customer GetCustomer()
    {
        return _customer;
    }

    public Guid? Id
    {
        get => _customer.Id;
    }

    public string Code
    {
        get => _customer.Code;
        set => SetProperty(_customer.Code, value, _customer, (u, n) => u.Code = n);
    }

    public string VatNumber
    {
        get => _customer.VatNumber;
        set => SetProperty(_customer.VatNumber, value, _customer, (u, n) => u.VatNumber = n);
    }

    public string Name
    {
        get => _customer.Name;
        set => SetProperty(_customer.Name, value, _customer, (u, n) => u.Name = n);
    }

    public string Address
    {
        get => _customer.Address;
        set => SetProperty(_customer.Address, value, _customer, (u, n) => u.Address = n);
    }

    public string Address2
    {
        get => _customer.Address2;
        set => SetProperty(_customer.Address2, value, _customer, (u, n) => u.Address2 = n);
    }

    public string City
    {
        get => _customer.City;
        set => SetProperty(_customer.City, value, _customer, (u, n) => u.City = n);
    }

    public string PostalCode
    {
        get => _customer.PostalCode;
        set => SetProperty(_customer.PostalCode, value, _customer, (u, n) => u.PostalCode = n);
    }

    /// <summary>
    /// There is no setter; the id changes only through the Country setter.
    /// </summary>
    public Guid? CountryId
    {
        get => _customer.CountryId;
    }

    public string Phone
    {
        get => _customer.Phone;
        set => SetProperty(_customer.Phone, value, _customer, (u, n) => u.Phone = n);
    }

    public string Mobile
    {
        get => _customer.Mobile;
        set => SetProperty(_customer.Mobile, value, _customer, (u, n) => u.Mobile = n);
    }

    public string Email
    {
        get => _customer.Email;
        set => SetProperty(_customer.Email, value, _customer, (u, n) => u.Email = n);
    }

    public string CAE
    {
        get => _customer.CAE;
        set => SetProperty(_customer.CAE, value, _customer, (u, n) => u.CAE = n);
    }

    public bool Active
    {
        get => _customer.Active;
        set => SetProperty(_customer.Active, value, _customer, (u, n) => u.Active = n);
    }

    public Country Country
    {
        get => _customer.Country;
        set
        {
            // Both calls pass the setter's own caller name, so notifications are raised as
            // Country: once for the object, and again if the id differs. Clearing the country also
            // sets CountryId to null.
            SetProperty(_customer.Country, value, _customer, (u, n) => u.Country = n);
            SetProperty(_customer.CountryId, value?.Id, _customer, (u, n) => u.CountryId = n);
        }
    }
}
