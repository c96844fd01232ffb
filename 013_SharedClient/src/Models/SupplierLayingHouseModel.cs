using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

/// <summary>
/// Wraps one laying house of a supplier (its egg producer code) for the supplier's detail screen.
/// </summary>
public class SupplierLayingHouseModel : ObservableValidator
{
    private readonly SupplierLayingHouse _supplierLayingHouse;

    public SupplierLayingHouseModel()
        : this(new SupplierLayingHouse())
    {
    }

    public SupplierLayingHouseModel(SupplierLayingHouse supplierLayingHouse)
    {
        _supplierLayingHouse = supplierLayingHouse;
    }

    public SupplierLayingHouse GetSupplierLayingHouse() => _supplierLayingHouse;

    public Guid? Id => _supplierLayingHouse.Id;

    public string EggProducerCode
    {
        get => _supplierLayingHouse.EggProducerCode;
        set => SetProperty(_supplierLayingHouse.EggProducerCode, value, _supplierLayingHouse, (u, n) => u.EggProducerCode = n);
    }
}
