using System.Text.Json;
using Microsoft.Extensions.DependencyInjection;
using Reporting.Interfaces;
using Shared.Client.Services;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.Data.Enums;
using Shared.Data.Filters;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Xunit;

namespace Tests.Api;

/// <summary>
/// The Backoffice's Api services against the stand-in server: master-data lists, documents and
/// stock, entities with their children, deletes and print requests.
/// </summary>
public class ApiEntityServicesTests : IClassFixture<ApiServerFixture>
{
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);
    private static readonly Guid Dozen = Guid.Parse("671e777c-2576-4667-97ce-a6e16af0f923");
    private static readonly Guid StockEntryTypeId = Guid.Parse("FDE930E4-BCF3-4FC7-A366-103DB4B4B355");
    private static readonly Guid QuantityTrackingId = Guid.Parse("B850AB42-E99C-4A5B-B5A5-6B9D330D085B");
    private static readonly Guid PalletTypeId = Guid.Parse("9E11699F-333C-48BD-98B1-2FA1C3FE65E1");
    private readonly ApiServerFixture _server;

    public ApiEntityServicesTests(ApiServerFixture server) => _server = server;

    /// <summary>An Api service of a connected program (a new one when none is given).</summary>
    private async Task<T> ServiceAsync<T>(IServiceProvider? client = null) =>
        ApiServerFixture.Service<T>(client ?? await _server.ConnectAsync());

    private static Product NewProduct(string reference) => new()
    {
        Reference = reference, Name = "Ovos " + reference, UOMId = UOM.BaseUnitId, ProductTypeId = ProductType.PackagedEggId,
        StockTrackingTypeId = QuantityTrackingId, ActivityStatusId = ActivityStatus.ActiveId
    };

    [Fact]
    public async Task Master_data_list_pages_searches_orders_and_navigates()
    {
        var drivers = await ServiceAsync<ApiDriverService>();
        var saved = new List<Driver>();
        foreach (var name in new[] { "Bruno Condutor", "Zé Silva", "Ana Condutora", "Carla Condutora" })
            saved.Add((await drivers.SaveAsync(new Driver { Name = name, Active = true }))!);
        var byName = new List<OrderCriterion<Driver>> { new(d => d.Name, SortDirection.Ascending) };

        var page = await drivers.GetPaginatedAsync(2, 2, "Condut");
        var ordered = await drivers.GetPaginated2Async(1, 2, "Condut", [new(d => d.Name, SortDirection.Descending)]);

        Assert.Equal((3, 2, 1), (page.TotalItems, page.TotalPages, page.Items.Count));
        Assert.Equal(["Carla Condutora", "Bruno Condutor"], ordered.Items.Select(d => d.Name));
        Assert.Equal("Ana Condutora", (await drivers.GetFirstAsync(byName))?.Name);
        Assert.Equal("Zé Silva", (await drivers.GetLastAsync(byName))?.Name);
        Assert.Equal("Bruno Condutor", (await drivers.GetNextAsync(saved[2].Id!.Value, byName))?.Name);
        Assert.Equal("Carla Condutora", (await drivers.GetPreviousAsync(saved[1].Id!.Value, byName))?.Name);
        Assert.Null(await drivers.GetNextAsync(saved[1].Id!.Value, byName));
    }

    [Fact]
    public async Task Documents_are_numbered_per_series_and_a_finished_one_puts_stock_in()
    {
        var client = await _server.ConnectAsync();
        var documents = await ServiceAsync<ApiDocumentService>(client);
        var series = await (await ServiceAsync<ApiSeriesService>(client)).SaveAsync(new Series { Code = "D", Name = "Série D", Active = true });
        var warehouse = await (await ServiceAsync<ApiLocationService>(client)).SaveAsync(new Location { Code = "D1", Name = "Armazém D", TypeId = LocationType.WarehouseId, Active = true });
        var product = await (await ServiceAsync<ApiProductService>(client)).SaveAsync(NewProduct("DOC-1"));
        var open = await (await ServiceAsync<ApiDocumentStatusService>(client)).FindByCodeAsync(DocumentStatus.Open);
        Document NewStockEntry() => new()
        {
            DocumentType = new DocumentType { Id = StockEntryTypeId, Code = "SI" }, DocumentTypeId = StockEntryTypeId, SeriesId = series!.Id,
            Series = series, DocumentStatusId = open!.Id, Date = DateTime.Today, DestinationLocationId = warehouse!.Id,
            DocumentLines = [new DocumentLine
            {
                ProductId = product!.Id, UOMId = Dozen, Quantity = 2,
                DocumentLineAllocations = [new DocumentLineAllocation { ProductId = product.Id, UOMId = Dozen, Quantity = 2, DestinationLocationId = warehouse.Id }]
            }]
        };

        var first = await documents.SaveDocumentAsync(NewStockEntry());
        var second = await documents.SaveDocumentAsync(NewStockEntry());
        var inventory = client.GetRequiredService<IInventoryService>();
        Assert.Empty(await inventory.GetCurrentStockForProductsAsync([product!.Id!.Value]));
        await documents.SetDocumentStatusAsync(first.Id!.Value, DocumentStatus.Finished);

        Assert.Equal((1, "SI.D000001"), (first.Number, first.Barcode));
        Assert.Equal((2, "SI.D000002"), (second.Number, second.Barcode));
        Assert.Equal(3, await documents.GetNextNumber(StockEntryTypeId, series!.Id!.Value));
        Assert.Equal(24, (await inventory.GetCurrentStockForProductsAsync([product.Id.Value]))[product.Id.Value]);
    }

    [Fact]
    public async Task Pack_spec_product_and_terminal_template_round_trip_with_their_children()
    {
        var client = await _server.ConnectAsync();
        var product = await (await ServiceAsync<ApiProductService>(client)).SaveAsync(NewProduct("PK-1"));
        product!.ProductPackagings = [new ProductPackaging { Name = "Caixa 6", Quantity = 6, GTIN = "5601234567892", ProductPackagingLines = [new ProductPackagingLine { ProductId = product.Id, Quantity = 6, UOMId = UOM.BaseUnitId }] }];
        var products = await ServiceAsync<ApiProductService>(client);
        await products.SaveAsync(product);
        var packSpecs = await ServiceAsync<ApiPackSpecService>(client);
        var packSpec = await packSpecs.SaveAsync(new PackSpec
        {
            Code = "PS1", Name = "Palete 180", HandlingUnitTypeId = PalletTypeId, Active = true,
            PackSpecLevels = [new PackSpecLevel { LevelNumber = 1 }, new PackSpecLevel { LevelNumber = 2 }],
            PackSpecProducts = [new PackSpecProduct { ProductId = product.Id, Name = "Ovos PK-1", Quantity = 180, QuantityUOMId = UOM.BaseUnitId }],
            PackSpecOperationTypes = [new PackSpecOperationType { OperationTypeCode = OperationTypeCode.Outgoing }]
        });
        var screens = (await (await ServiceAsync<ApiTerminalScreenService>(client)).GetAllAsync()).Take(2).ToList();
        var templates = await ServiceAsync<ApiTerminalTemplateService>(client);
        var template = await templates.SaveAsync(new TerminalTemplate
        {
            Name = "Expedição",
            TerminalTemplateScreens = screens.Select((s, i) => new TerminalTemplateScreen { TerminalScreenId = s.Id, SortOrder = i }).ToList()
        });

        var readProduct = await products.FindByReferenceAsync("PK-1", [nameof(Product.ProductPackagings), $"{nameof(Product.ProductPackagings)}.{nameof(ProductPackaging.ProductPackagingLines)}"]);
        var readPackSpec = await packSpecs.FindByCodeAsync("PS1", [nameof(PackSpec.PackSpecLevels), nameof(PackSpec.PackSpecProducts), nameof(PackSpec.PackSpecOperationTypes)]);
        var readTemplate = await templates.FindByIdAsync(template!.Id!.Value, [nameof(TerminalTemplate.TerminalTemplateScreens)]);

        Assert.Equal([1, 2], readPackSpec!.PackSpecLevels.Select(l => l.LevelNumber).Order());
        Assert.Equal(180, Assert.Single(readPackSpec.PackSpecProducts).Quantity);
        Assert.Equal(OperationTypeCode.Outgoing, Assert.Single(readPackSpec.PackSpecOperationTypes).OperationTypeCode);
        Assert.Equal(packSpec!.Id, readPackSpec.Id);
        Assert.Equal(screens.Select(s => s.Id), readTemplate!.TerminalTemplateScreens.OrderBy(s => s.SortOrder).Select(s => s.TerminalScreenId));
        var packaging = Assert.Single(readProduct!.ProductPackagings);
        Assert.Equal(("5601234567892", 6.0), (packaging.GTIN, Assert.Single(packaging.ProductPackagingLines).Quantity));
    }

    [Fact]
    public async Task Lots_narrow_by_their_filter_while_the_base_list_keeps_them_all()
    {
        var hatchery = Guid.Parse("9706615D-226D-42DC-A9A5-E7EBF0AB2585");
        var purchased = Guid.Parse("D9128417-BEF5-4499-96EB-C0CB86203782");
        var client = await _server.ConnectAsync();
        var series = await (await ServiceAsync<ApiSeriesService>(client)).SaveAsync(new Series { Code = "L", Name = "Série L", Active = true });
        var product = await (await ServiceAsync<ApiProductService>(client)).SaveAsync(NewProduct("LOT-1"));
        var lots = await ServiceAsync<ApiLotService>(client);
        await lots.SaveAsync(new Lot { Code = "L-INC", LotTypeId = hatchery, SeriesId = series!.Id, ProductId = product!.Id });
        await lots.SaveAsync(new Lot { Code = "L-COM", LotTypeId = purchased, SeriesId = series.Id, ProductId = product.Id });

        Assert.Equal(["L-COM"], (await lots.GetAllAsync(new LotFilter { LotTypeId = purchased })).Select(l => l.Code));
        Assert.Equal(["L-COM", "L-INC"], (await lots.GetAllAsync(includes: null, includeDeleted: false)).Select(l => l.Code).Order());
    }

    [Fact]
    public async Task Deleted_vehicle_leaves_the_list_and_the_other_client_hears_it()
    {
        var other = await _server.ConnectAsync();
        var deleted = new TaskCompletionSource<Vehicle>();
        other.GetRequiredService<IEntityEventStore>().RegisterHandler<EntityDeletedEvent<Vehicle>>(e => deleted.TrySetResult(e.Entity));
        var vehicles = await ServiceAsync<ApiVehicleService>();
        var kept = await vehicles.SaveAsync(new Vehicle { LicensePlate = "AA-00-AA", Model = "Furgão", Active = true });
        var gone = await vehicles.SaveAsync(new Vehicle { LicensePlate = "BB-11-BB", Model = "Camião", Active = true });

        Assert.True(await vehicles.DeleteAsync(gone!));

        Assert.Equal([kept!.Id], (await vehicles.GetAllAsync()).Select(v => v.Id));
        Assert.Equal(gone.Id, (await deleted.Task.WaitAsync(Timeout)).Id);
        Assert.Null(await vehicles.FindByLicensePlateAsync("BB-11-BB"));
    }

    [Fact]
    public async Task Print_labels_reach_the_server_with_the_layout_printer_and_copies()
    {
        var client = await _server.ConnectAsync();
        IReportFileService reportFiles = await ServiceAsync<ApiReportFileService>(client);
        await reportFiles.AddAsync(new ReportFile { Name = "Etiqueta palete", ReportTypeId = "palletLabels", Content = [1, 2, 3] });
        await reportFiles.AddAsync(new ReportFile { Name = "Guia", ReportTypeId = "documents", Content = [4] });
        var documentId = Guid.NewGuid();

        var layout = Assert.Single(await reportFiles.GetByTypeIdAsync("palletLabels"));
        await (await ServiceAsync<ApiDocumentPrintingService>(client)).PrintLabels(documentId, "CITIZEN CT-S310II", layout.Id, 2);

        var request = JsonDocument.Parse(File.ReadLines(Path.Combine(_server.Directory, "PrintRequests.jsonl")).Last()).RootElement;
        Assert.Equal("Labels", request.GetProperty("What").GetString());
        Assert.Equal(documentId, request.GetProperty("Subject").GetGuid());
        Assert.Equal(layout.Id.ToString(), request.GetProperty("Layout").GetString());
        Assert.Equal("CITIZEN CT-S310II", request.GetProperty("Printer").GetString());
        Assert.Equal(2, request.GetProperty("Copies").GetInt32());
        Assert.Equal([1, 2, 3], (await reportFiles.FindByIdAsync(layout.Id, false))?.Content);
    }
}
