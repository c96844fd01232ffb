/*
 * Drives the barn terminal's egg entry screen and checks what the server then holds.
 * OpenEggEntryAsync creates a building, pavilion, warehouse, raw egg product, series and terminal
 * on the server under codes from a fresh random prefix. It then connects a TerminalClient, runs
 * SyncAll so the local database has that data, starts a session and builds StockEntryViewModel
 * with recorded messages. Tests enter lines, save, and read stock and documents through a separate
 * office connection. One test stops the server before saving and syncs again after the restart;
 * the last checks that SyncAll brings report layouts down.
 */
using BarnEntry.Managers;
using Microsoft.Extensions.DependencyInjection;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Managers;
using Shared.Client.Network;
using Shared.Client.Services;
using Shared.Client.ViewModels;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Events.Interfaces;
using Tests.Api;
using Tests.TerminalScreens;
using Xunit;

namespace Tests.BarnEntry;

/// <summary>
/// The barn terminal's egg entry documents reach the stand-in server with their lots and pallets,
/// also after the server was down, and the report layouts come down to the terminal.
/// </summary>
[Collection("BarnEntry")]
public class TerminalDocumentSyncTests : IClassFixture<ApiServerFixture>
{
    private readonly ApiServerFixture _server;

    public TerminalDocumentSyncTests(ApiServerFixture server) => _server = server;

    /// <summary>
    /// Opens a fresh office connection on each call and builds the document service from that
    /// connection's client and event store.
    /// </summary>
    private async Task<ApiDocumentService> ServerDocuments()
    {
        var office = await _server.ConnectAsync();
        return new ApiDocumentService(office.GetRequiredService<IApiClient>(), office.GetRequiredService<IEntityEventStore>());
    }

    /// <summary>
    /// A barn with a pavilion, a warehouse, raw eggs of system 3 and a terminal, held by the server;
    /// a terminal connected and synced, logged in, and its egg entry screen open.
    /// </summary>
    private async Task<(TerminalClient Barn, StockEntryViewModel Screen, Messages Messages, Series Series, Location Warehouse)> OpenEggEntryAsync()
    {
        // Six upper-case hex characters; slices of them give the series code (3), the terminal
        // code (4) and the prefixed location codes, so each call gets its own codes.
        var code = Guid.NewGuid().ToString("N")[..6].ToUpperInvariant();
        var series = await _server.OnServer(new Series { Code = code[..3], Name = "Série " + code, Active = true });
        var building = await _server.OnServer(new Location { Code = "B" + code, Name = "Exploração", TypeId = new Guid("71b83636-68db-4c7f-ad31-975a4858c9f7"), Active = true });
        // The pavilion sits under the building, carries the producer code "3PT" plus the prefix,
        // and is where the terminal is placed.
        var pavilion = await _server.OnServer(new Location { Code = "P" + code, Name = "Pavilhão", TypeId = new Guid("0f550165-5cef-4445-9e76-2eeafe281b15"), ParentId = building.Id, EggProducerCode = "3PT" + code, Active = true });
        var warehouse = await _server.OnServer(new Location { Code = "W" + code, Name = "Armazém", TypeId = LocationType.WarehouseId, ParentId = building.Id, Active = true });
        await _server.OnServer(new Product
        {
            Reference = "OV" + code, Name = "Ovo solo", ProductTypeId = ProductType.RawEggId, UOMId = UOM.BaseUnitId, ActivityStatusId = ActivityStatus.ActiveId,
            StockTrackingTypeId = new Guid("7F162576-0291-499B-B893-C90D45C52B16"), EggProductionSystemId = new Guid("1ff59cca-cda7-49c8-aad9-bceb0e667323"),
        });
        // The terminal's LocationId and SeriesId tie the screen to the pavilion and to the series
        // that the tests later query documents by.
        var terminal = await _server.OnServer(new Terminal { Code = code[..4], Name = "Terminal", Active = true, TerminalTypeId = new Guid("56BAD1CD-1B3E-4741-9600-1C18CA391656"), LocationId = pavilion.Id, SeriesId = series.Id });

        var barn = await TerminalClient.ConnectAsync(_server.Port);
        // SyncAll runs before the session and the screen, so the local database already holds the
        // rows created above.
        await barn.Provider.GetRequiredService<DBSyncManager>().SyncAll();
        barn.Provider.GetRequiredService<SessionManager>().StartSession(Guid.NewGuid(), terminal.Id, ApplicationMode.Barn, true);
        var messages = new Messages();
        var scope = barn.Provider.CreateScope().ServiceProvider;
        // The program's synchronizer; the message box and UI thread of the WPF program recorded.
        var screen = ActivatorUtilities.CreateInstance<StockEntryViewModel>(scope, scope.GetRequiredService<IDocumentSynchronizer>(), messages, new InlineThread());
        await screen.Initialization;
        // Polls up to 100 times at 50 ms, about five seconds, until the screen has picked a
        // product; if none arrives it carries on without failing.
        for (int i = 0; i < 100 && screen.SelectedProduct == null; i++)
            await Task.Delay(50);
        // The lot codes asserted below end in 261210, which is this date written as yyMMdd.
        screen.LayDate = new DateTime(2026, 12, 10);
        return (barn, screen, messages, series, warehouse);
    }

    [Fact]
    public async Task Egg_entry_on_a_connected_terminal_is_on_the_server_with_its_lot_and_both_pallets()
    {
        var (barn, screen, messages, series, warehouse) = await OpenEggEntryAsync();
        await using var _ = barn;

        // Two lines of 360 and 180 are added before a single save.
        screen.Quantity = 360;
        screen.AddLine();
        screen.Quantity = 180;
        screen.AddLine();
        await screen.Save();

        Assert.Equal("Documento criado com sucesso", Assert.Single(messages.Shown));
        var office = await _server.ConnectAsync();
        var stock = await office.GetRequiredService<Shared.Interfaces.IInventoryService>().GetStockLevelsAsync(new InventoryFilter { LocationId = warehouse.Id });
        // One stock level per line, ordered so the check does not depend on return order, and on
        // two distinct pallet labels.
        Assert.Equal([180.0, 360.0], stock.Select(s => s.Quantity).Order());
        Assert.Equal(2, stock.Select(s => s.HandlingUnit.LabelCode).Distinct().Count());
        Assert.All(stock, s => Assert.EndsWith("261210", s.Lot.Code));
        var documents = await ServerDocuments();
        // A single document in the series shows the save posted once, with both lines.
        var document = Assert.Single(await documents.GetAllAsync(series.Id));
        Assert.Equal(2, (await documents.FindByIdAsync(document.Id!.Value, [nameof(Document.DocumentLines)]))!.DocumentLines!.Count);
    }

    [Fact]
    public async Task Egg_entry_saved_while_the_server_was_down_is_on_the_server_once_after_the_terminal_reconnects()
    {
        var (barn, screen, messages, series, warehouse) = await OpenEggEntryAsync();
        await using var _ = barn;
        var client = (ApiClient)barn.Provider.GetRequiredService<IApiClient>();
        // A short reconnection delay lets the client reconnect within the polling loop below.
        client.ReconnectionDelay = TimeSpan.FromMilliseconds(100);

        // The server is down when Save runs, yet the screen still reports success.
        await _server.StopAsync();
        screen.Quantity = 240;
        screen.AddLine();
        await screen.Save();
        Assert.Equal("Documento criado com sucesso", Assert.Single(messages.Shown));
        await _server.StartAsync();
        // Waits up to about ten seconds for the client to report that it is connected again.
        for (int i = 0; i < 100 && !client.IsConnected; i++)
            await Task.Delay(100);
        // What 005's App.OnConnected runs on every connection.
        await barn.Provider.GetRequiredService<DBSyncManager>().SyncAll();
        // A second SyncAll, as a later connection would run, must not post the document again;
        // Single below checks this.
        await barn.Provider.GetRequiredService<DBSyncManager>().SyncAll();

        var documents = await ServerDocuments();
        var document = Assert.Single(await documents.GetAllAsync(series.Id));
        var line = Assert.Single((await documents.FindByIdAsync(document.Id!.Value,
            [nameof(Document.DocumentLines), $"{nameof(Document.DocumentLines)}.{nameof(DocumentLine.DocumentLineAllocations)}"]))!.DocumentLines!);
        Assert.Equal(240, line.Quantity);
        // The allocation must have reached the server with a destination pallet.
        Assert.NotNull(Assert.Single(line.DocumentLineAllocations!).DestinationHandlingUnitId);
    }

    [Fact]
    public async Task Report_layout_saved_on_the_server_is_in_the_terminals_database_after_SyncAll()
    {
        var office = await _server.ConnectAsync();
        var layout = await new ApiReportFileService(office.GetRequiredService<IApiClient>(), office.GetRequiredService<IEntityEventStore>())
            .AddAsync(new ReportFile { Name = "Guia de transporte", ReportTypeId = "documents", Content = [1, 2, 3] });
        // The terminal connects after the layout exists, so the first SyncAll finds it to copy.
        await using var barn = await TerminalClient.ConnectAsync(_server.Port);

        await barn.Provider.GetRequiredService<DBSyncManager>().SyncAll();

        using var db = barn.Database();
        // Single with a predicate fails unless exactly one local layout has the server's id.
        var stored = Assert.Single(db.ReportFiles, r => r.Id == layout!.Id);
        Assert.Equal("Guia de transporte", stored.Name);
        Assert.Equal([1, 2, 3], stored.Content);
    }
}
