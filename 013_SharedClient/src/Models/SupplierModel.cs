/*
 * Presents a supplier record to bindable UI code. Scalar setters write through to the record, Id
 * and CountryId are read-only, and CountryId changes only through the Country setter. Laying
 * houses appear as models in an observable collection. Its change handler edits the record's own
 * list in place, keeping the same list instance, instead of rebuilding it.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Shared.Client.Models;

/// <summary>
/// Wraps a Supplier for its detail screen, as CustomerModel wraps a customer: each setter writes
/// through to the entity, and the laying houses added to or removed from SupplierLayingHouses
/// are added to or removed from the entity's list.
/// </summary>
public class SupplierModel : ObservableValidator
{
    private readonly Supplier _supplier;

    /// <summary>
    /// This is get-only, so the collection instance and its subscription last for the model's
    /// lifetime.
    /// </summary>
    public ObservableCollection<SupplierLayingHouseModel> SupplierLayingHouses { get; } = [];

    public SupplierModel()
        : this(new Supplier())
    {
    }

    public SupplierModel(Supplier supplier)
    {
        _supplier = supplier;
        foreach (SupplierLayingHouse item in _supplier.SupplierLayingHouses ?? [])
        {
            SupplierLayingHouses.Add(new SupplierLayingHouseModel(item));
        }
        // Subscribed after the fill, so the loaded laying houses are not added to the entity twice.
        SupplierLayingHouses.CollectionChanged += SupplierLayingHouses_CollectionChanged;
    }

    /// <summary>
    /// Handles each ObservableCollection action through its item lists: Add puts the record at the
    /// end, Remove takes out the first matching entry, and Replace adds the new record and then
    /// removes the old one. A Move lists the item in both lists, so it is appended and its first
    /// match removed, which leaves it last in the record's list whatever the target index.
    /// </summary>
    private void SupplierLayingHouses_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // The record may arrive with a null list, so one is created before any edit.
        _supplier.SupplierLayingHouses ??= [];

        // Clear raises Reset with no old items, so the record's list is emptied here rather than
        // item by item.
        if (e.Action == NotifyCollectionChangedAction.Reset)
        {
            _supplier.SupplierLayingHouses.Clear();
        }

        foreach (SupplierLayingHouseModel newItem in e.NewItems ?? Array.Empty<SupplierLayingHouseModel>())
        {
            _supplier.SupplierLayingHouses.Add(newItem.GetSupplierLayingHouse());
        }

        foreach (SupplierLayingHouseModel oldItem in e.OldItems ?? Array.Empty<SupplierLayingHouseModel>())
        {
            _supplier.SupplierLayingHouses.Remove(oldItem.GetSupplierLayingHouse());
        }
    }

    public Supplier GetSupplier() => _supplier;

    public Guid? Id => _supplier.Id;

    public Guid? CountryId => _supplier.CountryId;

    public string Code
    {
        get => _supplier.Code;
        set => SetProperty(_supplier.Code, value, _supplier, (u, n) => u.Code = n);
    }

    public string VatNumber
    {
        get => _supplier.VatNumber;
        set => SetProperty(_supplier.VatNumber, value, _supplier, (u, n) => u.VatNumber = n);
    }

    public string Name
    {
        get => _supplier.Name;
        set => SetProperty(_supplier.Name, value, _supplier, (u, n) => u.Name = n);
    }

    public string CAE
    {
        get => _supplier.CAE;
        set => SetProperty(_supplier.CAE, value, _supplier, (u, n) => u.CAE = n);
    }

    public string Address
    {
        get => _supplier.Address;
        set => SetProperty(_supplier.Address, value, _supplier, (u, n) => u.Address = n);
    }

    public string City
    {
        get => _supplier.City;
        set => SetProperty(_supplier.City, value, _supplier, (u, n) => u.City = n);
    }

    public string PostalCode
    {
        get => _supplier.PostalCode;
        set => SetProperty(_supplier.PostalCode, value, _supplier, (u, n) => u.PostalCode = n);
    }

    public string Email
    {
        get => _supplier.Email;
        set => SetProperty(_supplier.Email, value, _supplier, (u, n) => u.Email = n);
    }

    public string Phone
    {
        get => _supplier.Phone;
        set => SetProperty(_supplier.Phone, value, _supplier, (u, n) => u.Phone = n);
    }

    public string Mobile
    {
        get => _supplier.Mobile;
        set => SetProperty(_supplier.Mobile, value, _supplier, (u, n) => u.Mobile = n);
    }

    public bool Active
    {
        get => _supplier.Active;
        set => SetProperty(_supplier.Active, value, _supplier, (u, n) => u.Active = n);
    }

    public Country Country
    {
        // The id follows the country, as in CustomerModel; a null country clears it.
        get => _supplier.Country;
        set
        {
            // Each call compares on its own: assigning a different Country object with the same Id
            // raises only the first. Neither call passes a property name, so both notifications
            // are raised under Country.
            SetProperty(_supplier.Country, value, _supplier, (u, n) => u.Country = n);
            SetProperty(_supplier.CountryId, value?.Id, _supplier, (u, n) => u.CountryId = n);
        }
    }
}
