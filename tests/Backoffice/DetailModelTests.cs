/*
 * Checks that the Backoffice models for suppliers, document lines and allocations write screen
 * edits through to the entity they wrap. Each test builds an entity, wraps it in its model and
 * edits the model's collections or properties. It then asserts on what GetSupplier,
 * GetDocumentLine or GetDocumentLineAllocation returns, or on the wrapped entity itself.
 */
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
        // Removing index 0 drops the laying house that came with the loaded supplier, which leaves
        // only the added one.
        model.SupplierLayingHouses.Remove(model.SupplierLayingHouses[0]);

        Assert.Equal(["0PT5678"], model.GetSupplier().SupplierLayingHouses.Select(h => h.EggProducerCode));
    }

    [Fact]
    public void Allocations_cleared_on_the_screen_leave_the_saved_line()
    {
        var line = new DocumentLine { DocumentLineAllocations = [new DocumentLineAllocation { Quantity = 2 }] };
        var model = new DocumentLineModel(line);

        // Clearing and then adding checks both directions: the loaded allocation of 2 must go and
        // the new one of 5 must arrive.
        model.DocumentLineAllocations.Clear();
        model.DocumentLineAllocations.Add(new DocumentLineAllocationModel { Quantity = 5 });

        Assert.Equal([5.0], model.GetDocumentLine().DocumentLineAllocations.Select(a => a.Quantity));
    }

    [Fact]
    public void Allocation_destination_location_chosen_on_the_screen_sets_its_saved_id()
    {
        var allocation = new DocumentLineAllocationModel(new DocumentLineAllocation { DestinationLocationId = Guid.NewGuid() });
        var warehouse = new Location { Id = Guid.NewGuid(), Name = "Armazém" };

        // Only the location object is set; the saved id has to follow from it.
        allocation.DestinationLocation = warehouse;

        Assert.Equal(warehouse.Id, allocation.GetDocumentLineAllocation().DestinationLocationId);
    }

    [Fact]
    public void A_product_chosen_on_a_line_brings_its_unit_name_and_abbreviation_to_the_saved_line()
    {
        var line = new DocumentLine { UOMName = "Caixa", UOMAbbreviation = "CX" };
        var model = new DocumentLineModel(line);

        model.Product = new Product { Id = Guid.NewGuid(), Name = "Ovos", UOM = new UOM { Id = Guid.NewGuid(), Name = "Unidade", Abbreviation = "UN" } };

        // The assertion reads the wrapped line, not the model, and expects the product's unit to
        // replace the line's previous Caixa/CX.
        Assert.Equal(("Unidade", "UN"), (line.UOMName, line.UOMAbbreviation));
    }
}
