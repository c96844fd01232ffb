/*
 * Checks that what the Backoffice screens build through their client models reads back from the
 * server unchanged after a save through the Api services. Each test connects through the shared
 * fixture, creates its own master data under distinct codes, saves it and reads it back with
 * explicit include paths. SaveGRAsync builds the GR document that two of the tests use. The last
 * test loads the Backoffice assembly by reflection and creates its GR detail view model without
 * running its constructor. It then fills the fields that LoadDocumentAsync reads, so the screen's
 * reload logic runs without WPF.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using Shared.Client.Models;
using Shared.Client.Services;
using Shared.Data.Entities;
using Tests.Api;
using Tests.TerminalScreens;
using Xunit;
using static Tests.Api.ApiServerFixture;

namespace Tests.Backoffice;

/// <summary>
/// What the Backoffice screens hold, put in their models and saved through the Api
/// services against the stand-in server, reads back from the server as it was.
/// </summary>
public class BackofficeSaveTests(ApiServerFixture server) : IClassFixture<ApiServerFixture>
{
    /// <summary>
    /// Ids the tests reuse as every product's stock tracking type and as the GR pallet's handling
    /// unit type.
    /// </summary>
    private static readonly Guid QuantityTrackingId = Guid.Parse("B850AB42-E99C-4A5B-B5A5-6B9D330D085B");
    private static readonly Guid PalletTypeId = Guid.Parse("9E11699F-333C-48BD-98B1-2FA1C3FE65E1");

    /// <summary>
    /// Saves an active product in the base unit, with the given reference used as both reference
    /// and name; each caller passes its own reference.
    /// </summary>
    private static Task<Product?> NewProductAsync(IServiceProvider client, string reference, Guid typeId) => Service<ApiProductService>(client).SaveAsync(new Product
    {
        Reference = reference, Name = reference, UOMId = UOM.BaseUnitId, ProductTypeId = typeId,
        StockTrackingTypeId = QuantityTrackingId, ActivityStatusId = ActivityStatus.ActiveId
    });

    [Fact]
    public async Task Supplier_keeps_the_laying_houses_and_product_types_the_screen_holds()
    {
        var suppliers = Service<ApiSupplierService>(await server.ConnectAsync());
        // The third path reaches through SupplierProductTypes to each ProductType row.
        string[] includes = ["SupplierLayingHouses", "SupplierProductTypes", "SupplierProductTypes.ProductType"];
        // SupplierDetailVM.Save: the laying houses from the model, the product types from the ticked boxes.
        var model = new SupplierModel { Code = "F21", VatNumber = "500000021", Name = "Quinta 21", Active = true };
        model.SupplierLayingHouses.Add(new SupplierLayingHouseModel { EggProducerCode = "3PT0001" });
        model.SupplierLayingHouses.Add(new SupplierLayingHouseModel { EggProducerCode = "3PT0002" });
        // Product types go straight onto the entity, as the screen's save does from its ticked
        // boxes, while laying houses pass through the model.
        model.GetSupplier().SupplierProductTypes = [new SupplierProductType { ProductTypeId = ProductType.RawEggId }];
        var id = (await suppliers.SaveAsync(model.GetSupplier()))!.Id!.Value;

        var first = (await suppliers.FindByIdAsync(id, includes))!;
        Assert.Equal(["3PT0001", "3PT0002"], first.SupplierLayingHouses.Select(h => h.EggProducerCode).Order());
        // The model is rebuilt from the read entity, so it carries the stored supplier; dropping
        // 3PT0001 from it checks that a removed house is deleted on the server.
        model = new SupplierModel(first);
        model.SupplierLayingHouses.Remove(model.SupplierLayingHouses.Single(h => h.EggProducerCode == "3PT0001"));
        // The list is replaced by a new row for the same type that carries SupplierId; the read
        // below must show a single RawEgg row, not a duplicate.
        model.GetSupplier().SupplierProductTypes = [new SupplierProductType { ProductTypeId = ProductType.RawEggId, SupplierId = id }];
        await suppliers.SaveAsync(model.GetSupplier());

        var read = (await suppliers.FindByIdAsync(id, includes))!;
        Assert.Equal(["3PT0002"], read.SupplierLayingHouses.Select(h => h.EggProducerCode));
        Assert.Equal([ProductType.RawEggId], read.SupplierProductTypes.Select(t => t.ProductTypeId!.Value));
    }

    [Fact]
    public async Task Packaging_material_line_keeps_its_product_and_unit()
    {
        var client = await server.ConnectAsync();
        var box = await NewProductAsync(client, "CX-21", ProductType.PackingMaterialId);
        var eggs = (await NewProductAsync(client, "OV-21", ProductType.PackagedEggId))!;
        // ProductPackagingLineDetailVM sets the line's Product and UOM objects alone.
        var packaging = new ProductPackagingModel { Name = "Caixa 6", Quantity = 6 };
        // Only the Product and UOM objects are set on the line, not their ids; the assertion
        // checks that the server stores ProductId and UOMId taken from those objects.
        packaging.ProductPackagingLines.Add(new ProductPackagingLineModel { Product = box!, UOM = (await Service<ApiUOMService>(client).FindByIdAsync(UOM.BaseUnitId))!, Quantity = 1 });
        // The packaging hangs on the egg product, so saving the product saves the packaging and
        // its line with it.
        eggs.ProductPackagings = [packaging.GetProductPackaging()];
        var products = Service<ApiProductService>(client);
        await products.SaveAsync(eggs);

        var read = await products.FindByIdAsync(eggs.Id!.Value, ["ProductPackagings", "ProductPackagings.ProductPackagingLines"]);
        var line = Assert.Single(Assert.Single(read!.ProductPackagings).ProductPackagingLines);
        Assert.Equal((box!.Id, UOM.BaseUnitId), (line.ProductId, line.UOMId));
    }

    /// <summary>A GR as DocumentGRDetailVM builds it: two lines put on one new pallet by PackLines.</summary>
    private async Task<Guid> SaveGRAsync(IServiceProvider client, string code)
    {
        // The initial status comes from the GR type's mapping marked IsInitial; Single fails if GR
        // has none or more than one.
        var gr = (await Service<ApiDocumentTypeService>(client).GetAllAsync()).First(t => t.Code == "GR");
        var mappings = await Service<ApiDocumentTypeDocumentStatusMappingService>(client).GetByDocumentTypeIdAsync(gr.Id!.Value, ["DocumentStatus"]);
        var locations = Service<ApiLocationService>(client);
        // Both locations are warehouses, but only the pavilion carries an EggProducerCode and
        // serves as the origin.
        var pavilion = await locations.SaveAsync(new Location { Code = code + "P", Name = "Pavilhão " + code, TypeId = LocationType.WarehouseId, EggProducerCode = "3PT0001", Active = true });
        var warehouse = await locations.SaveAsync(new Location { Code = code + "A", Name = "Armazém " + code, TypeId = LocationType.WarehouseId, Active = true });
        var eggs = await NewProductAsync(client, code, ProductType.RawEggId);
        var unit = await Service<ApiUOMService>(client).FindByIdAsync(UOM.BaseUnitId);
        var model = new DocumentModel
        {
            Date = DateTime.Today, LayDate = DateTime.Today, DocumentType = gr, DocumentStatus = mappings.Single(m => m.IsInitial).DocumentStatus,
            Series = await Service<ApiSeriesService>(client).SaveAsync(new Series { Code = code, Name = "Série " + code, Active = true }),
            OriginLocation = pavilion, DestinationLocation = warehouse
        };
        // A single HandlingUnit instance with no id is shared by both allocations; the save must
        // turn it into one stored pallet.
        var pallet = new HandlingUnit { HandlingUnitTypeId = PalletTypeId, Counter = 1, LabelCode = "PAL0001" };
        // Lines of 2 and 3 units each get one allocation that moves the same quantity from the
        // pavilion to the warehouse onto the shared pallet.
        foreach (var quantity in new[] { 2.0, 3.0 })
        {
            var line = new DocumentLineModel { Product = eggs, Quantity = quantity };
            line.DocumentLineAllocations.Add(new DocumentLineAllocationModel
            {
                Product = eggs!, UOM = unit!, Quantity = quantity, OriginLocation = pavilion!, DestinationLocation = warehouse!, DestinationHandlingUnit = pallet
            });
            model.DocumentLines.Add(line);
        }
        return (await Service<ApiDocumentService>(client).SaveDocumentAsync(model.GetDocument())).Id!.Value;
    }

    [Fact]
    public async Task GR_lines_sharing_one_new_pallet_make_one_pallet()
    {
        var client = await server.ConnectAsync();
        var id = await SaveGRAsync(client, "G21");

        var read = await Service<ApiDocumentService>(client).FindByIdAsync(id, ["DocumentLines", "DocumentLines.DocumentLineAllocations"]);
        // Gathers the destination pallet id of every allocation across both lines: two in all.
        var pallets = read!.DocumentLines.SelectMany(l => l.DocumentLineAllocations).Select(a => a.DestinationHandlingUnitId).ToList();
        Assert.Equal(2, pallets.Count);
        // Distinct leaves one value only if both allocations point at the same pallet, and NotNull
        // rules out the case where both ids are null.
        Assert.NotNull(Assert.Single(pallets.Distinct()));
    }

    [Fact]
    public async Task Cancelled_GR_reloads_into_its_detail_screen_with_status_canceled()
    {
        var client = await server.ConnectAsync();
        var id = await SaveGRAsync(client, "C21");
        var documents = Service<ApiDocumentService>(client);
        var mappings = Service<ApiDocumentTypeDocumentStatusMappingService>(client);
        // The status is changed on the server by its code before the screen loads the document.
        await documents.SetDocumentStatusAsync(id, DocumentStatus.Canceled);

        // DocumentGRDetailVM (Backoffice, net10.0-windows; WPF does not run here) made without its constructor and
        // given what its constructor and RefreshData give LoadDocumentAsync, as Delete reloads after the cancel.
        var type = Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, "Backoffice.dll")).GetType("Backoffice.UI.ViewModels.DocumentGRDetailVM", true)!;
        // GetUninitializedObject skips the constructor and the field initializers, so every field
        // the load path touches has to be set by hand below.
        var screen = RuntimeHelpers.GetUninitializedObject(type);
        // Local helpers: Field finds an instance field whether public or not, and Run invokes a
        // non-public instance method and casts its result to Task so it can be awaited.
        FieldInfo Field(string name) => type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)!;
        void Set(string field, object value) => Field(field).SetValue(screen, value);
        Task Run(string method, params object[] arguments) => (Task)type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(screen, arguments)!;
        Set("_documentService", documents);
        Set("_handlingUnitService", Service<ApiHandlingUnitService>(client));
        Set("_documentTypeDocumentStatusMappingService", mappings);
        Set("_uiThreadHelper", new InlineThread());
        Set("_grDocumentType", (await Service<ApiDocumentTypeService>(client).GetAllAsync()).First(t => t.Code == "GR"));
        Set("_documentTypeDocumentStatusMappings", await mappings.GetAllAsync());
        Set("documentModel", new DocumentModel());
        // Each list is created from its field's declared type, so the screen gets empty
        // collections to fill instead of nulls.
        foreach (var list in new[] { "handlingUnits", "documentStatuses", "pavilions", "warehouses", "series" })
            Set(list, Activator.CreateInstance(Field(list).FieldType)!);
        // Statuses are loaded before the document, so the mappings are already in place when
        // LoadDocumentAsync runs.
        await Run("RefreshDocumentStatuses");
        await Run("LoadDocumentAsync", id);

        // The reloaded model must carry the canceled status code, and IsClosed must report true
        // for it.
        Assert.Equal(DocumentStatus.Canceled, ((DocumentModel)type.GetProperty("DocumentModel")!.GetValue(screen)!).DocumentStatus?.Code);
        Assert.True((bool)type.GetProperty("IsClosed")!.GetValue(screen)!);
    }
}
