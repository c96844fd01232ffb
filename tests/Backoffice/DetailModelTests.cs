using Shared.Client.Models;
using Shared.Data.Entities;
using Xunit;

namespace Tests.Backoffice;

/// <summary>
/// The Backoffice detail screens save the entity their model wraps, so what the screen edits must
/// reach that entity.
/// </summary>
public class DetailModelTests
{
    [Fact]
    public void Supplier_laying_houses_added_and_removed_on_the_screen_reach_the_saved_supplier()
    {
        var loaded = new SupplierLayingHouse { EggProducerCode = "0PT1234" };
        var supplier = new Supplier { SupplierLayingHouses = [loaded] };
        var model = new SupplierModel(supplier);

        var added = new SupplierLayingHouseModel { EggProducerCode = "0PT5678" };
        model.SupplierLayingHouses.Add(added);
        model.SupplierLayingHouses.Remove(model.SupplierLayingHouses[0]);

        Assert.Equal(["0PT5678"], model.GetSupplier().SupplierLayingHouses.Select(h => h.EggProducerCode));
    }

    [Fact]
    public void Employee_user_picked_or_cleared_sets_the_user_id()
    {
        var model = new EmployeeModel();
        var user = new User { Id = Guid.NewGuid() };

        model.User = user;
        Assert.Equal(user.Id, model.GetEmployee().UserId);

        model.User = null;
        Assert.Null(model.GetEmployee().UserId);
    }
}
