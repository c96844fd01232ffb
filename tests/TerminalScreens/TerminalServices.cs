/*
 * Builds a dependency injection container like the terminal screens' own, over a SQLite file in a
 * new temporary folder that the constructor migrates. Tests call NewScope for each screen to get
 * fresh scoped services and the context, while the singletons are shared by all scopes: the event
 * store, the session, the message recorder and the inline UI thread. Barn.CreateAsync then seeds a
 * small location tree, a series, an egg product and a terminal, with codes taken from a random
 * GUID so that several barns can live in one database. Dispose clears the SQLite pools before
 * deleting the folder.
 */
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.Extensions.DependencyInjection;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Managers;
using Shared.Client.Services;
using Shared.Client.ViewModels;
using Shared.Common.Services;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Services;
using Shared.Events.Interfaces;
using Shared.Events.Services;
using Shared.Interfaces;

namespace Tests.TerminalScreens;

/// <summary>
/// The services the terminal screens resolve, over a migrated SQLite file: every DB* repository and
/// service under the interfaces it implements, the screens' helpers and view models, and recording
/// stand-ins for the message box, the UI thread and the document synchronizer.
/// </summary>
public sealed class TerminalServices : IDisposable
{
    /// <summary>
    /// A GUID in "N" format keeps each instance's folder and database file apart.
    /// </summary>
    private readonly string _directory = Path.Combine(Path.GetTempPath(), "terminal-" + Guid.NewGuid().ToString("N"));
    private readonly ServiceProvider _provider;

    public TerminalServices()
    {
        Directory.CreateDirectory(_directory);
        var databasePath = Path.Join(_directory, "Database.db");
        var services = new ServiceCollection();
        services.AddLogging();
        // The path is quoted in the connection string, and split queries load collections in
        // separate SQL statements.
        services.AddDbContext<AppDbContext>(options =>
            options.UseSqlite($"Data Source=\"{databasePath}\"", b => b.MigrationsAssembly("Migrations.Sqlite").UseQuerySplittingBehavior(QuerySplittingBehavior.SplitQuery)));
        foreach (var type in typeof(DBDocumentService).Assembly.GetTypes()
                     .Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && t.Name.StartsWith("DB")
                                 && t.Namespace is "Shared.DB.Services" or "Shared.DB.Repositories"))
            foreach (var contract in type.GetInterfaces().Where(i => i.Namespace is "Shared.Interfaces" or "Shared.DB.Interfaces"))
                services.AddScoped(contract, type);
        services.AddSingleton<IEntityEventStore, EntityEventStore>();
        services.AddSingleton<SessionManager>();
        services.AddSingleton<Messages>();
        // IMessageDialogManager resolves to the same Messages instance as the concrete
        // registration, so Shown on that instance shows every dialog.
        services.AddSingleton<IMessageDialogManager>(p => p.GetRequiredService<Messages>());
        services.AddSingleton<IUIThreadHelper, InlineThread>();
        // This registration creates a second, separate Messages singleton for the synchronizer, so
        // dialogs shown through it would not appear in the Shown list of the first instance.
        services.AddSingleton<IDocumentSynchronizer, Messages>();
        services.AddScoped<ProductionReplenishmentService>();
        services.AddScoped<StockMovementHelperService>();
        services.AddScoped<StockEntryViewModel>();
        services.AddScoped<EggReceiptViewModel>();
        _provider = services.BuildServiceProvider();

        using var scope = _provider.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<AppDbContext>();
        var migrator = db.GetService<IMigrator>();
        // Each pending migration is passed in turn as the migrator's target, which applies the
        // migrations one at a time in order.
        foreach (var migration in db.Database.GetPendingMigrations())
            migrator.Migrate(migration);
    }

    /// <summary>
    /// Every call opens a new scope and none is disposed here, so each caller gets its own context.
    /// </summary>
    public IServiceProvider NewScope() => _provider.CreateScope().ServiceProvider;

    public void Dispose()
    {
        _provider.Dispose();
        // Pooled connections keep the database file open, and releasing them first lets the
        // directory be deleted.
        SqliteConnection.ClearAllPools();
        Directory.Delete(_directory, true);
    }
}

/// <summary>
/// The messages a screen shows, and the documents it hands to the synchronizer.
/// </summary>
public sealed class Messages : IMessageDialogManager, IDocumentSynchronizer
{
    public List<string> Shown { get; } = [];

    public MessageDialogResult Show(string messageBoxText, string caption = "", MessageDialogButton button = MessageDialogButton.Ok, MessageDialogIcon icon = MessageDialogIcon.None)
    {
        Shown.Add(messageBoxText);
        // Every dialog is answered Yes, whatever buttons it asks for, so confirmations always take
        // the yes path.
        return MessageDialogResult.Yes;
    }

    /// <summary>
    /// Every sync is reported as a success, and nothing is sent.
    /// </summary>
    public Task<bool> TrySyncDocument(Guid documentId) => Task.FromResult(true);
}

public sealed class InlineThread : IUIThreadHelper
{
    public void RunOnUIThread(Action action) => action();
    public Task RunOnUIThreadAsync(Action action) { action(); return Task.CompletedTask; }
    /// <summary>
    /// The action's own task is returned, so awaiting the call waits for the work to finish.
    /// </summary>
    public Task RunOnUIThreadAsync(Func<Task> asyncAction) => asyncAction();
}

/// <summary>
/// A barn with a terminal, a pavilion of producer code "3PT…" (production system 3) and a warehouse,
/// a packing centre building with its egg reception warehouse, and a raw egg product of system 3
/// tracked by lot.
/// </summary>
public sealed record Barn(Terminal Terminal, Series Series, Location Building, Location Pavilion, Location Warehouse, Location PackingCentre, Location Reception, Product Eggs)
{
    private static readonly Guid BuildingType = new("71b83636-68db-4c7f-ad31-975a4858c9f7");
    private static readonly Guid PavilionType = new("0f550165-5cef-4445-9e76-2eeafe281b15");

    public static async Task<Barn> CreateAsync(IServiceProvider services)
    {
        var db = services.GetRequiredService<AppDbContext>();
        // These are six uppercase hex characters. From "3F9A2C", for example, the series gets
        // "3F9", the terminal gets "3F9A" and the producer code becomes "3PT3F9A2C".
        string code = Guid.NewGuid().ToString("N")[..6].ToUpperInvariant();
        var series = new Series { Code = code[..3], Name = "Série " + code, Active = true };
        var building = new Location { Code = "B" + code, Name = "Exploração " + code, TypeId = BuildingType, Active = true };
        var packingCentre = new Location { Code = "C" + code, Name = "Centro " + code, TypeId = BuildingType, Active = true };
        db.AddRange(series, building, packingCentre);
        // This save comes before the child locations, which take building.Id and packingCentre.Id
        // as their ParentId.
        await db.SaveChangesAsync();
        var pavilion = new Location { Code = "P" + code, Name = "Pavilhão " + code, TypeId = PavilionType, ParentId = building.Id, EggProducerCode = "3PT" + code, Active = true };
        var warehouse = new Location { Code = "W" + code, Name = "Armazém " + code, TypeId = LocationType.WarehouseId, ParentId = building.Id, Active = true };
        var reception = new Location { Code = "R" + code, Name = "Receção " + code, TypeId = LocationType.WarehouseId, ParentId = packingCentre.Id, CanReceiveEggs = true, Active = true };
        var eggs = new Product
        {
            Reference = "OV" + code, Name = "Ovo solo " + code, ProductTypeId = ProductType.RawEggId, UOMId = UOM.BaseUnitId,
            ActivityStatusId = ActivityStatus.ActiveId, StockTrackingTypeId = new Guid("7F162576-0291-499B-B893-C90D45C52B16"),
            EggProductionSystemId = new Guid("1ff59cca-cda7-49c8-aad9-bceb0e667323"), ExpirationDays = 28
        };
        db.AddRange(pavilion, warehouse, reception, eggs);
        await db.SaveChangesAsync();
        var terminal = new Terminal { Code = code[..4], Name = "Terminal " + code, Active = true, TerminalTypeId = new Guid("56BAD1CD-1B3E-4741-9600-1C18CA391656"), LocationId = pavilion.Id, SeriesId = series.Id };
        db.Add(terminal);
        // The terminal is saved last because it refers to the pavilion and the series saved before
        // it.
        await db.SaveChangesAsync();
        // The arguments follow the record's positional order, so the pavilion comes before the
        // warehouse and the packing centre before the reception.
        return new Barn(terminal, series, building, pavilion, warehouse, packingCentre, reception, eggs);
    }
}
