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
}
