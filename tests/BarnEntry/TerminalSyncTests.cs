/*
 * Builds BarnEntry terminals the way the program's start does and checks how they sync with the
 * fixture's server. TerminalClient configures services through BarnEntry's ServiceConfiguration
 * and migrates the local database under a TemporaryUserData folder; ConnectAsync then connects its
 * Api client. The tests cover a full SyncAll of master data and drivers created or deleted on the
 * server reaching a connected terminal through its event store. They also cover a local document
 * posted once through TrySyncDocument, false results for an unknown document or no connection, and
 * that every non-generic registration resolves. The class shares the BarnEntry collection because
 * each terminal changes XDG_DATA_HOME.
 */
using BarnEntry.Managers;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Shared.Client.Interfaces;
using Shared.Client.Services;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Tests.Api;
using Xunit;

namespace Tests.BarnEntry;

/// <summary>
/// A BarnEntry terminal as 005's start builds it: BarnEntry.Infrastructure.ServiceConfiguration, its
/// local database (under a temporary per-user data folder) migrated, connected to the stand-in
/// server with its terminal id.
/// </summary>
public sealed class TerminalClient : IAsyncDisposable
{
    /// <summary>
    /// Field initializers run before the constructor body, so XDG_DATA_HOME already points at the
    /// temporary folder when services are configured and the database is migrated.
    /// </summary>
    private readonly TemporaryUserData _userData = new();
    public ServiceProvider Provider { get; }

    private TerminalClient()
    {
        var services = new ServiceCollection();
        global::BarnEntry.Infrastructure.ServiceConfiguration.ConfigureServices(services);
        Provider = services.BuildServiceProvider();
        Provider.GetRequiredService<IAppHelperService>();
        using var scope = Provider.CreateScope();
        // The context comes from a scope that is disposed at the end of the constructor, after
        // Migrate has brought the local schema up to date.
        scope.ServiceProvider.GetRequiredService<AppDbContext>().Database.Migrate();
    }

    /// <summary>A terminal that has not reached the server.</summary>
    public static TerminalClient Offline() => new();

    public static async Task<TerminalClient> ConnectAsync(int port)
    {
        var terminal = new TerminalClient();
        var client = terminal.Provider.GetRequiredService<IApiClient>();
        // Connects to the local server on the fixture's port under a random terminal id; a failed
        // TryConnectAsync fails the calling test.
        await client.InitAsync("127.0.0.1", port, Guid.NewGuid());
        Assert.True(await client.TryConnectAsync());
        return terminal;
    }

    /// <summary>
    /// Each call builds a context from a new scope, so it reads what the sync committed rather than
    /// anything tracked earlier.
    /// </summary>
    public AppDbContext Database() => Provider.CreateScope().ServiceProvider.GetRequiredService<AppDbContext>();

    public async ValueTask DisposeAsync()
    {
        // The provider is disposed first, then the user data, which clears the SQLite pools,
        // restores the variable and deletes the folder.
        await Provider.DisposeAsync();
        _userData.Dispose();
    }
}

[Collection("BarnEntry")]
public class TerminalSyncTests : IClassFixture<ApiServerFixture>
{
    /// <summary>
    /// How long a test waits for an event pushed from the server.
    /// </summary>
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);
    private readonly ApiServerFixture _server;

    public TerminalSyncTests(ApiServerFixture server) => _server = server;

    /// <summary>
    /// The random six-character suffix gives each test its own series code.
    /// </summary>
    private Task<Series> NewSeries() => _server.OnServer(new Series { Code = "S" + Guid.NewGuid().ToString("N")[..6], Name = "Série de teste", Active = true });

    [Fact]
    public async Task SyncAll_copies_the_servers_master_data_into_the_migrated_local_database()
    {
        var location = await _server.OnServer(new Location { Code = "ARM1", Name = "Armazém 1", TypeId = LocationType.WarehouseId, Active = true });
        var series = await NewSeries();
        var user = await _server.OnServer(new User { Username = "operador", Name = "Operador", PinCode = "4321", Active = true });
        var product = await _server.OnServer(new Product
        {
            Reference = "OVO1", Name = "Ovo fresco", ProductTypeId = ProductType.RawEggId, ActivityStatusId = ActivityStatus.ActiveId,
            UOMId = Guid.Parse("4f36f3fe-f2b6-4e92-8e3f-cce7c21c05d1"), StockTrackingTypeId = Guid.Parse("D7941425-0836-4613-A9A5-C8F676B26B16"),
        });
        var terminal = await _server.OnServer(new Terminal
        {
            Code = "T1", Name = "Terminal 1", Active = true, TerminalTypeId = Guid.Parse("310D05B5-0217-45F5-BE41-1AD235537EA1"),
            LocationId = location.Id, SeriesId = series.Id,
        });
        var employee = await _server.OnServer(new Employee { Name = "Motorista" });
        var vehicle = await _server.OnServer(new Vehicle { LicensePlate = "AA-00-BB" });
        var driver = await _server.OnServer(new Driver { Name = "Motorista", EmployeeId = employee.Id, VehicleId = vehicle.Id, Active = true });
        // An office connection's hub calls the Company service by name: the seeded company is
        // fetched, renamed and updated, so the terminal's copy can be checked by its new name.
        var hub = (await _server.ConnectAsync()).GetRequiredService<IApiClient>().Hub;
        var company = (await hub.Service_CallAsync<Company?>("Company", "GetAsync"))!;
        company.Name = "Avícola de Teste";
        await hub.Service_CallAsync<Company>("Company", "UpdateAsync", company);
        // The terminal connects only after all the server data exists, so one SyncAll covers it.
        await using var barn = await TerminalClient.ConnectAsync(_server.Port);

        await barn.Provider.GetRequiredService<DBSyncManager>().SyncAll();

        using var db = barn.Database();
        Assert.True(await db.Locations.AnyAsync(l => l.Id == location.Id));
        Assert.True(await db.Set<Series>().AnyAsync(s => s.Id == series.Id));
        // Checks that the PIN code also reaches the local database.
        Assert.True(await db.Set<User>().AnyAsync(u => u.Id == user.Id && u.PinCode == "4321"));
        Assert.True(await db.Products.AnyAsync(p => p.Id == product.Id));
        Assert.True(await db.Set<Terminal>().AnyAsync(t => t.Id == terminal.Id && t.SeriesId == series.Id));
        Assert.True(await db.Drivers.AnyAsync(d => d.Id == driver.Id && d.VehicleId == vehicle.Id));
        // SingleAsync also proves that the local company table holds exactly one row.
        Assert.Equal("Avícola de Teste", (await db.Set<Company>().SingleAsync()).Name);
    }

    [Fact]
    public async Task Driver_added_on_the_server_reaches_the_local_database_through_the_pushed_callback()
    {
        await using var barn = await TerminalClient.ConnectAsync(_server.Port);
        // A full sync first, so the local database is current before the terminal listens for the
        // push.
        await barn.Provider.GetRequiredService<DBSyncManager>().SyncAll();
        var received = new TaskCompletionSource();
        // The handler is registered before the driver is created, so the event cannot be missed;
        // TrySetResult tolerates repeated events.
        barn.Provider.GetRequiredService<IEntityEventStore>().RegisterHandler<EntityCreatedEvent<Driver>>(_ => received.TrySetResult());

        var driver = await _server.OnServer(new Driver { Name = "Condutor novo", Active = true });
        // WaitAsync throws a TimeoutException after 15 seconds if the event never arrives.
        await received.Task.WaitAsync(Timeout);

        using var db = barn.Database();
        Assert.True(await db.Drivers.AnyAsync(d => d.Id == driver.Id && d.Name == "Condutor novo"));
    }

    [Fact]
    public async Task Local_document_reaches_the_server_once_through_TrySyncDocument()
    {
        var series = await NewSeries();
        await using var barn = await TerminalClient.ConnectAsync(_server.Port);
        var sync = barn.Provider.GetRequiredService<DBSyncManager>();
        // Only the series is synced; the document reads it, together with its type and status,
        // untracked from the local database.
        await sync.SyncSeries();
        Document saved;
        using (var scope = barn.Provider.CreateScope())
        {
            var db = scope.ServiceProvider.GetRequiredService<AppDbContext>();
            saved = await scope.ServiceProvider.GetRequiredService<IDocumentService>().SaveDocumentAsync(new Document
            {
                DocumentType = await db.DocumentTypes.AsNoTracking().FirstAsync(t => t.Code == "MS"),
                DocumentStatus = await db.DocumentStatuses.AsNoTracking().FirstAsync(s => s.Code == "finished"),
                Series = await db.Set<Series>().AsNoTracking().FirstAsync(s => s.Id == series.Id),
                Date = DateTime.Now,
            });
        }

        // The first call goes through IDocumentSynchronizer and the second straight through
        // DBSyncManager; both report true, yet the server must list the document once.
        Assert.True(await barn.Provider.GetRequiredService<IDocumentSynchronizer>().TrySyncDocument(saved.Id!.Value));
        Assert.True(await sync.TrySyncDocument(saved.Id!.Value));

        var office = await _server.ConnectAsync();
        var onServer = await new ApiDocumentService(office.GetRequiredService<IApiClient>(), office.GetRequiredService<IEntityEventStore>()).GetAllAsync(series.Id);
        Assert.Equal(saved.Id, Assert.Single(onServer).Id);
    }

    [Fact]
    public async Task Driver_deleted_on_the_server_is_marked_deleted_locally()
    {
        await using var barn = await TerminalClient.ConnectAsync(_server.Port);
        await barn.Provider.GetRequiredService<DBSyncManager>().SyncAll();
        var driver = await _server.OnServer(new Driver { Name = "Condutor de saída", Active = true });
        var deleted = new TaskCompletionSource();
        barn.Provider.GetRequiredService<IEntityEventStore>().RegisterHandler<EntityDeletedEvent<Driver>>(_ => deleted.TrySetResult());

        var office = await _server.ConnectAsync();
        // The delete goes through an office connection with the generic entity service.
        await new ApiBaseEntityService<Driver>(office.GetRequiredService<IApiClient>(), office.GetRequiredService<IEntityEventStore>()).DeleteAsync(driver);
        await deleted.Task.WaitAsync(Timeout);

        using var db = barn.Database();
        // IgnoreQueryFilters lets rows marked IsDeleted be found even though the context's query
        // filters hide them.
        Assert.True(await db.Drivers.IgnoreQueryFilters().AnyAsync(d => d.Id == driver.Id && d.IsDeleted));
    }

    [Fact]
    public async Task TrySyncDocument_reports_false_for_an_unknown_document_or_without_connection()
    {
        await using var barn = await TerminalClient.ConnectAsync(_server.Port);
        await using var offline = TerminalClient.Offline();

        // The connected terminal reports false for an id that is not in its database; the offline
        // one never connected.
        Assert.False(await barn.Provider.GetRequiredService<DBSyncManager>().TrySyncDocument(Guid.NewGuid()));
        Assert.False(await offline.Provider.GetRequiredService<IDocumentSynchronizer>().TrySyncDocument(Guid.NewGuid()));
    }

    [Fact]
    public async Task Every_registration_of_the_terminal_resolves()
    {
        // This collection only lists the registrations; each one is resolved from a scope of the
        // connected terminal.
        var services = new ServiceCollection();
        global::BarnEntry.Infrastructure.ServiceConfiguration.ConfigureServices(services);
        await using var barn = await TerminalClient.ConnectAsync(_server.Port);
        using var scope = barn.Provider.CreateScope();

        // Open generic definitions are skipped, since they cannot be resolved without type
        // arguments; keyed registrations are resolved by their key.
        foreach (var descriptor in services.Where(d => !d.ServiceType.IsGenericTypeDefinition))
        {
            Assert.NotNull(descriptor.IsKeyedService
                ? scope.ServiceProvider.GetRequiredKeyedService(descriptor.ServiceType, descriptor.ServiceKey)
                : scope.ServiceProvider.GetRequiredService(descriptor.ServiceType));
        }
    }
}
