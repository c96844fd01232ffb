/*
 * Drives the terminal's egg screens and the stock helper through a scope of the shared
 * TerminalServices fixture, with a new barn from Barn.CreateAsync for each test. Each check reads
 * the outcome back as stock levels, handling units or screen lists. That way, a pallet entered at
 * the barn, a transport in transit to the reception, a receipt there, and stock moves between the
 * two are all checked by where the quantities end up. Screens that resolve services from the
 * static ServiceLocator are built with the locator pointing at the test's scope, and it is put
 * back afterwards. A further test checks that a closed stock map can be collected. The last test
 * checks that the production plan filters customer orders by the picked date.
 */
using Microsoft.Extensions.DependencyInjection;
using Shared.Client.Enums;
using Shared.Client.Managers;
using Shared.Client.Services;
using Shared.Client.ViewModels;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using System.Runtime.CompilerServices;
using Xunit;

namespace Tests.TerminalScreens;

/// <summary>
/// The terminal's egg screens through the services they call: eggs entered at a barn become pallets
/// in its warehouse, a transport of them in transit is received at the packing centre, and stock is
/// moved between locations by the production screen's helper.
/// </summary>
public class TerminalScreenTests : IClassFixture<TerminalServices>
{
    private readonly TerminalServices _services;

    public TerminalScreenTests(TerminalServices services) => _services = services;

    /// <summary>
    /// This opens the egg entry screen as the barn's terminal would. It starts a Barn mode session
    /// on that terminal and waits for Initialization. It then polls up to 100 times at 50 ms, so
    /// about 5 seconds, until a product is selected. If none arrives, the screen is returned anyway
    /// and the caller's asserts fail.
    /// </summary>
    private static async Task<StockEntryViewModel> OpenEggEntryAsync(IServiceProvider scope, Barn barn)
    {
        scope.GetRequiredService<SessionManager>().StartSession(Guid.NewGuid(), barn.Terminal.Id, ApplicationMode.Barn, false);
        // Messages is cleared so that each test's assertions see only the messages shown during
        // that test.
        scope.GetRequiredService<Messages>().Shown.Clear();
        var viewModel = scope.GetRequiredService<StockEntryViewModel>();
        await viewModel.Initialization;
        // The pavilion's warehouses and products load after its selection.
        for (int i = 0; i < 100 && viewModel.SelectedProduct == null; i++)
            await Task.Delay(50);
        return viewModel;
    }

    private static Task<List<Shared.Data.Models.StockLevel>> StockAtAsync(IServiceProvider scope, Location location)
        => scope.GetRequiredService<IInventoryService>().GetStockLevelsAsync(new InventoryFilter { LocationId = location.Id });

    [Fact]
    public async Task Egg_entry_puts_each_pallet_with_its_hatchery_lot_in_the_barn_warehouse()
    {
        var scope = _services.NewScope();
        var barn = await Barn.CreateAsync(scope);
        var screen = await OpenEggEntryAsync(scope, barn);
        Assert.Equal(barn.Pavilion.Id, screen.SelectedPavilion?.Id);
        Assert.Equal(barn.Warehouse.Id, screen.SelectedWarehouse?.Id);
        Assert.Equal(barn.Eggs.Id, screen.SelectedProduct?.Id);

        // The lay date feeds the lot code checked below: the pavilion's producer code followed by
        // two-digit year, month and day.
        screen.LayDate = new DateTime(2026, 12, 10);
        screen.Quantity = 360;
        // Each AddLine turns the current quantity into one pallet line, so the two calls give
        // pallets of 360 and 180.
        screen.AddLine();
        screen.Quantity = 180;
        screen.AddLine();
        await screen.Save();

        Assert.Equal("Documento criado com sucesso", scope.GetRequiredService<Messages>().Shown.Single());
        // After a successful save, the entered lines are cleared from the screen.
        Assert.Empty(screen.SelectedStockLevels);
        var pallets = await scope.GetRequiredService<IInventoryService>().GetHandlingUnitsInLocationAsync(barn.Warehouse.Id!.Value);
        Assert.Equal(2, pallets.Count);
        // Pallet label codes begin with the series code followed by the warehouse code.
        Assert.All(pallets, p => Assert.StartsWith(barn.Series.Code + barn.Warehouse.Code, p.LabelCode));
        var stock = await StockAtAsync(scope, barn.Warehouse);
        // The quantities are sorted because the order of the stock levels is not fixed.
        Assert.Equal([180.0, 360.0], stock.Select(s => s.Quantity).Order());
        Assert.All(stock, s => Assert.Equal(barn.Pavilion.EggProducerCode + "261210", s.Lot.Code));
    }

    [Fact]
    public async Task Egg_entry_refuses_an_empty_quantity_and_a_save_without_pallets()
    {
        var scope = _services.NewScope();
        var barn = await Barn.CreateAsync(scope);
        var screen = await OpenEggEntryAsync(scope, barn);

        // A zero quantity is refused by AddLine, and the save then finds no pallets. The two
        // messages are expected in that order, and nothing reaches stock.
        screen.Quantity = 0;
        screen.AddLine();
        await screen.Save();

        Assert.Equal(["Quantidade inválida", "Sem paletes"], scope.GetRequiredService<Messages>().Shown);
        Assert.Empty(await StockAtAsync(scope, barn.Warehouse));
    }

    [Fact]
    public async Task Changing_pavilion_drops_the_pallets_entered_for_the_old_one()
    {
        var scope = _services.NewScope();
        var barn = await Barn.CreateAsync(scope);
        var screen = await OpenEggEntryAsync(scope, barn);
        screen.Quantity = 10;
        screen.AddLine();

        // Clearing the pavilion is enough to drop any lines already entered.
        screen.SelectedPavilion = null;

        Assert.Empty(screen.SelectedStockLevels);
    }

    /// <summary>
    /// A transport ("GT", in transit) of the barn's pallets to the packing centre's reception, as the
    /// egg transport screen saves it.
    /// </summary>
    private static async Task<Document> SendTransportAsync(IServiceProvider scope, Barn barn)
    {
        // Entering one 360 pallet first leaves exactly one stock level in the warehouse, which the
        // Single below relies on.
        var screen = await OpenEggEntryAsync(scope, barn);
        screen.Quantity = 360;
        screen.AddLine();
        await screen.Save();
        var stock = (await StockAtAsync(scope, barn.Warehouse)).Single();
        var documentTypes = await scope.GetRequiredService<IDocumentTypeService>().GetAllAsync();
        var statuses = await scope.GetRequiredService<IDocumentStatusService>().GetAllAsync();
        // The origin and destination handling units are the same, so the pallet travels as it is.
        // The in_transit status leaves the reception empty until the pallet is received.
        return await scope.GetRequiredService<IDocumentService>().SaveDocumentAsync(new Document
        {
            Series = barn.Series, DocumentType = documentTypes.First(t => t.Code == "GT"),
            DocumentStatusId = statuses.First(s => s.Code == "in_transit").Id, Date = DateTime.Now,
            OriginLocationId = barn.Warehouse.Id, DestinationLocationId = barn.Reception.Id,
            DocumentLines =
            [
                new DocumentLine
                {
                    LineNumber = 1, ProductId = barn.Eggs.Id, UOMId = stock.UOM.Id, Quantity = stock.Quantity,
                    DocumentLineAllocations =
                    [
                        new DocumentLineAllocation
                        {
                            OriginLocationId = barn.Warehouse.Id, DestinationLocationId = barn.Reception.Id, ProductId = barn.Eggs.Id,
                            UOMId = stock.UOM.Id, Quantity = stock.Quantity, Lot = stock.Lot,
                            OriginHandlingUnitId = stock.HandlingUnit.Id, DestinationHandlingUnitId = stock.HandlingUnit.Id
                        }
                    ]
                }
            ]
        });
    }

    [Fact]
    public async Task Egg_receipt_lists_the_transports_in_transit_to_its_building_and_receiving_one_puts_the_pallet_in_stock()
    {
        var scope = _services.NewScope();
        var barn = await Barn.CreateAsync(scope);
        var transport = await SendTransportAsync(scope, barn);
        // A second terminal located at the reception is created. Its code is "R" plus the barn
        // terminal's first three characters, so that code must have at least three characters.
        var centreTerminal = new Terminal { Code = "R" + barn.Terminal.Code[..3], Name = "Receção", Active = true, TerminalTypeId = barn.Terminal.TerminalTypeId, LocationId = barn.Reception.Id, SeriesId = barn.Series.Id };
        var db = scope.GetRequiredService<Shared.Data.DbContexts.AppDbContext>();
        db.Add(centreTerminal);
        await db.SaveChangesAsync();
        // The session moves to the reception terminal, so the receipt screen looks for transports
        // bound for its location.
        scope.GetRequiredService<SessionManager>().StartSession(Guid.NewGuid(), centreTerminal.Id, ApplicationMode.Barn, false);
        Assert.Empty(await StockAtAsync(scope, barn.Reception));

        var screen = scope.GetRequiredService<EggReceiptViewModel>();
        await screen.Initialization;
        // A fresh barn has only this one transport, so the list must hold exactly it.
        screen.SelectedTransport = Assert.Single(screen.Transports);
        Assert.Equal(transport.Id, screen.SelectedTransport.Id);
        await screen.Receive();

        // Once received, the transport leaves the list. All 360 eggs are at the reception, and the
        // warehouse sums to zero.
        Assert.Empty(screen.Transports);
        Assert.Equal(360, Assert.Single(await StockAtAsync(scope, barn.Reception)).Quantity);
        Assert.Equal(0, (await StockAtAsync(scope, barn.Warehouse)).Sum(s => s.Quantity));
    }

    [Fact]
    public async Task Stock_movement_moves_the_given_quantity_of_a_stock_level_and_the_whole_of_it_without_one()
    {
        var scope = _services.NewScope();
        var barn = await Barn.CreateAsync(scope);
        var entry = await OpenEggEntryAsync(scope, barn);
        entry.Quantity = 360;
        entry.AddLine();
        await entry.Save();
        var helper = scope.GetRequiredService<StockMovementHelperService>();
        var documents = scope.GetRequiredService<IDocumentService>();

        var stock = (await StockAtAsync(scope, barn.Warehouse)).Single();
        // Moving 100 of the 360 splits the stock: 260 stays in the warehouse and 100 reaches the
        // reception.
        await documents.SaveDocumentAsync(await helper.CreateMSDocumentAsync(barn.Series, stock, barn.Reception, 100));
        Assert.Equal(260, (await StockAtAsync(scope, barn.Warehouse)).Single().Quantity);
        Assert.Equal(100, (await StockAtAsync(scope, barn.Reception)).Single().Quantity);

        // The stock level is read again because the move changed its quantity.
        stock = (await StockAtAsync(scope, barn.Warehouse)).Single();
        // With no quantity given, the whole remaining 260 moves. This leaves the warehouse at 0
        // and the reception at 100 + 260 = 360.
        await documents.SaveDocumentAsync(await helper.CreateMSDocumentAsync(barn.Series, stock, barn.Reception));
        Assert.Equal(0, (await StockAtAsync(scope, barn.Warehouse)).Sum(s => s.Quantity));
        Assert.Equal(360, (await StockAtAsync(scope, barn.Reception)).Sum(s => s.Quantity));
    }

    /// <summary>
    /// A production screen dialog's view model, opened over the scope's services (it takes them from
    /// the locator).
    /// </summary>
    private static T OpenOver<T>(IServiceProvider scope, Func<T> open)
    {
        // The previous provider is kept so the finally block can restore it even if the
        // constructor throws. This stops one test's scope from leaking into code that runs later.
        var locator = ServiceLocator.ServiceProvider;
        ServiceLocator.ServiceProvider = scope;
        try
        {
            return open();
        }
        finally
        {
            ServiceLocator.ServiceProvider = locator;
        }
    }

    /// <summary>
    /// The production screen's stock map, opened and closed, as its dialog's close button does.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static WeakReference OpenAndCloseStockMap(IServiceProvider scope)
    {
        // NoInlining keeps the view model as a local of this method only. Once the method returns,
        // nothing but the WeakReference points at it.
        var stockMap = OpenOver(scope, () => new ProductionStockMapViewModel());
        stockMap.Close();
        return new WeakReference(stockMap);
    }

    [Fact]
    public async Task A_closed_stock_map_is_not_kept_alive_by_the_event_store()
    {
        var stockMap = OpenAndCloseStockMap(_services.NewScope());

        // Collection is retried up to 100 times, about 5 seconds in all, before the test fails.
        for (int i = 0; i < 100 && stockMap.IsAlive; i++)
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            await Task.Delay(50);
        }

        Assert.False(stockMap.IsAlive);
    }

    [Fact]
    public async Task The_production_plan_lists_the_customer_orders_of_the_date_picked()
    {
        var scope = _services.NewScope();
        var barn = await Barn.CreateAsync(scope);
        var db = scope.GetRequiredService<Shared.Data.DbContexts.AppDbContext>();
        // The plan is opened for this production system. The name includes the series code so that
        // each run's system is its own.
        var system = new EggProductionSystem { Code = 9, Name = "Sistema " + barn.Series.Code };
        db.Add(system);
        await db.SaveChangesAsync();
        // The packed egg product is tied to the system, so its orders belong in that system's
        // plan.
        var packed = new Product
        {
            Reference = "EM" + barn.Series.Code, Name = "Ovos 6 " + barn.Series.Code, ProductTypeId = ProductType.PackagedEggId, UOMId = UOM.BaseUnitId,
            ActivityStatusId = ActivityStatus.ActiveId, StockTrackingTypeId = barn.Eggs.StockTrackingTypeId, EggProductionSystemId = system.Id
        };
        db.Add(packed);
        await db.SaveChangesAsync();
        var documentTypes = await scope.GetRequiredService<IDocumentTypeService>().GetAllAsync();
        var open = await scope.GetRequiredService<IDocumentStatusService>().FindByCodeAsync(DocumentStatus.Open);
        // Two open EC orders are saved for the same product: 40 today and 60 tomorrow.
        foreach (var (date, quantity) in new[] { (DateTime.Today, 40.0), (DateTime.Today.AddDays(1), 60.0) })
            await scope.GetRequiredService<IDocumentService>().SaveDocumentAsync(new Document
            {
                Series = barn.Series, DocumentType = documentTypes.First(t => t.Code == DocumentType.EC), DocumentStatusId = open!.Id, Date = date,
                DocumentLines = [new DocumentLine { LineNumber = 1, ProductId = packed.Id, UOMId = UOM.BaseUnitId, Quantity = quantity }]
            });

        var plan = OpenOver(scope, () => new ProductionPlanMapViewModel(system));
        // The plan loads on its own after construction. The test waits up to about 5 seconds for
        // the first items.
        for (int i = 0; i < 100 && plan.Items.Count == 0; i++)
            await Task.Delay(50);
        plan.SelectedDate = DateTime.Today.AddDays(1);
        // After tomorrow is picked, the test waits until the list reflects that date before it
        // asserts.
        for (int i = 0; i < 100 && plan.Items.FirstOrDefault()?.PlannedDate != plan.SelectedDate; i++)
            await Task.Delay(50);

        // Only tomorrow's order of 60 should remain once the date filter is applied.
        var item = Assert.Single(plan.Items);
        Assert.Equal((DateTime.Today.AddDays(1), packed.Id, 60.0), (item.PlannedDate, item.Product.Id, item.OrderedQuantity));
    }
}
