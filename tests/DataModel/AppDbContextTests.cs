/*
 * Builds one migrated SQLite database per test class and checks its seeded reference data, status
 * mappings, operation types, audit stamps and soft delete. MigratedDatabase creates a temp folder
 * and a service provider whose AppDbContext points at a file in that folder. It then applies the
 * pending migrations in order and runs ShameMigrate just before the one named
 * MigratePackSpecsToPackSpecLevel. Tests take fresh contexts from NewContext, so tracked entities
 * never carry over between them. The fixture is shared by the tests of a class, and its folder is
 * deleted on Dispose.
 */
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.Extensions.DependencyInjection;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.ValueObjects;
using Xunit;

namespace Tests.DataModel;

/// <summary>
/// A fresh SQLite file set up as BarnEntry does it: AddDbContext with UseSqlite and the
/// Migrations.Sqlite assembly (001 ServiceConfiguration.cs), then the pending migrations applied
/// one by one (005 App.xaml.cs UpgradeApplication).
/// </summary>
public sealed class MigratedDatabase : IDisposable
{
    private readonly string _directory = Path.Combine(Path.GetTempPath(), "datamodel-" + Guid.NewGuid().ToString("N"));
    private readonly ServiceProvider _provider;

    public MigratedDatabase()
    {
        Directory.CreateDirectory(_directory);
        var databasePath = Path.Join(_directory, "Database.db");
        var services = new ServiceCollection();
        services.AddDbContext<AppDbContext>(options =>
            options.UseSqlite($"Data Source=\"{databasePath}\"", b => b.MigrationsAssembly("Migrations.Sqlite").UseQuerySplittingBehavior(QuerySplittingBehavior.SplitQuery)));
        _provider = services.BuildServiceProvider();

        using var scope = _provider.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<AppDbContext>();
        var migrator = db.GetService<IMigrator>();
        var dbFacade = db.Database;
        // Applying migrations one at a time, instead of with a single Migrate call, lets the extra
        // step run after the previous migration and before this one.
        foreach (var m in dbFacade.GetPendingMigrations())
        {
            // Migration ids take the form prefix_Name. Dropping the first underscore-separated
            // part and rejoining the rest leaves the whole name, even when it contains
            // underscores. For example, X_MigratePackSpecsToPackSpecLevel gives
            // MigratePackSpecsToPackSpecLevel.
            if (string.Join("_", m.Split('_').Skip(1)) == "MigratePackSpecsToPackSpecLevel")
                new Shared.Data.Shame.ShameMigrate(dbFacade).Migrate();
            migrator.Migrate(m);
        }
    }

    /// <summary>
    /// Each call opens its own scope, so each context is a separate instance with its own change
    /// tracker.
    /// </summary>
    public AppDbContext NewContext() => _provider.CreateScope().ServiceProvider.GetRequiredService<AppDbContext>();

    public void Dispose()
    {
        _provider.Dispose();
        // Pooled SQLite connections can keep the file open, so the pools are cleared before the
        // folder is deleted.
        SqliteConnection.ClearAllPools();
        Directory.Delete(_directory, true);
    }
}

public class AppDbContextTests : IClassFixture<MigratedDatabase>
{
    private readonly MigratedDatabase _database;

    public AppDbContextTests(MigratedDatabase database) => _database = database;

    [Fact]
    public async Task FreshDatabaseHoldsTheSeededReferenceData()
    {
        using var db = _database.NewContext();

        // Confirms that the fixture's migration loop left nothing pending.
        Assert.Empty(await db.Database.GetPendingMigrationsAsync());
        Assert.Equal(11, await db.DocumentTypes.CountAsync());
        Assert.Equal(9, await db.TerminalScreens.CountAsync());

        var baseUnit = await db.UOMs.SingleAsync(u => u.Id == UOM.BaseUnitId);
        Assert.Equal("Unidade", baseUnit.Name);
        Assert.True(baseUnit.IsReferenceUnit);
        Assert.Equal(12, (await db.UOMs.SingleAsync(u => u.Abbreviation == "dz")).Factor);

        // SingleAsync also asserts that the seed holds exactly one user.
        var admin = await db.Users.SingleAsync();
        Assert.Equal("sa", admin.Username);
        Assert.Equal("000999", admin.PinCode);

        Assert.NotNull(await db.Companies.FindAsync(Guid.Empty));
        Assert.NotNull(await db.Locations.FindAsync(Location.ProductionId));
    }

    [Fact]
    public async Task StatusMappingsFollowTheSeed()
    {
        using var db = _database.NewContext();
        // Joins each mapping to its document type by id, so that the type's code can be read next
        // to the status code.
        var mappings = await db.DocumentTypeDocumentStatusMappings
            .Include(m => m.DocumentStatus)
            .Join(db.DocumentTypes, m => m.DocumentTypeId, t => t.Id, (m, t) => new { Type = t.Code, Status = m.DocumentStatus.Code, m.IsInitial, m.MovesStockIn, m.MovesStockOut })
            .ToListAsync();

        // Every type but DF has rows, and "open" is each type's initial status.
        Assert.Equal(10, mappings.Select(m => m.Type).Distinct().Count());
        Assert.DoesNotContain(mappings, m => m.Type == "DF");
        Assert.All(mappings.Where(m => m.IsInitial), m => Assert.Equal("open", m.Status));

        // A transport in transit has left the origin but not reached the destination.
        var inTransit = Assert.Single(mappings, m => m.Type == "GT" && m.Status == "in_transit");
        Assert.True(inTransit.MovesStockOut);
        Assert.False(inTransit.MovesStockIn);
    }

    [Theory]
    [InlineData("RM", "Incoming")]
    [InlineData("EC", "Outgoing")]
    [InlineData("GR", "Hatchery")]
    [InlineData("GT", "External")]
    [InlineData("MS", "Internal")]
    [InlineData("SI", "Adjustment")]
    [InlineData("OP", "Production")]
    public async Task SeededOperationCodesReadBackAsOperationTypes(string documentTypeCode, string operationTypeName)
    {
        using var db = _database.NewContext();
        var documentType = await db.DocumentTypes.SingleAsync(t => t.Code == documentTypeCode);

        // Reads the static field of OperationType with the given name and requires the entity's
        // value to be that same instance, not just an equal one.
        Assert.Same(typeof(OperationType).GetField(operationTypeName)!.GetValue(null), documentType.OperationType);
    }

    [Fact]
    public async Task SavedEntityIsStampedAndSoftDeleteHidesIt()
    {
        Guid id;
        DateTime createdAt;
        using (var db = _database.NewContext())
        {
            var vehicle = new Vehicle { LicensePlate = "AA-00-AA", Model = "Carrinha", Active = true };
            db.Vehicles.Add(vehicle);
            await db.SaveChangesAsync();

            id = vehicle.Id!.Value;
            createdAt = vehicle.CreatedAt;
            // CreatedAt is compared against UtcNow, and the one-minute window allows for a slow
            // run.
            Assert.True(DateTime.UtcNow - createdAt < TimeSpan.FromMinutes(1));
            Assert.True(vehicle.UpdatedAt >= createdAt);
        }

        using (var db = _database.NewContext())
        {
            var vehicle = await db.Vehicles.SingleAsync(v => v.Id == id);
            vehicle.IsDeleted = true;
            await db.SaveChangesAsync();

            Assert.Equal(createdAt, vehicle.CreatedAt);
            // Only UpdatedAt moves on the second save, while CreatedAt keeps the value from the
            // first save.
            Assert.True(vehicle.UpdatedAt > createdAt);
        }

        using (var db = _database.NewContext())
        {
            Assert.False(await db.Vehicles.AnyAsync(v => v.Id == id));
            // IgnoreQueryFilters shows that the row is still stored and is only hidden by the
            // soft-delete filter.
            Assert.True(await db.Vehicles.IgnoreQueryFilters().AnyAsync(v => v.Id == id));

            // The unique plate index only counts rows that are not deleted, so the plate is free again.
            db.Vehicles.Add(new Vehicle { LicensePlate = "AA-00-AA", Model = "Carrinha nova", Active = true });
            await db.SaveChangesAsync();
            // The count sees only the new row, because the deleted one is filtered out.
            Assert.Equal(1, await db.Vehicles.CountAsync(v => v.LicensePlate == "AA-00-AA"));
        }
    }
}
