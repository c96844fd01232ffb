/*
 * Exercises the DB repositories and services directly against the shared MigratedDatabase. The
 * tests cover lookups by code and VAT number, search, ordered paging and walking, soft delete, PIN
 * and password login, resuming production runs, laying houses, location filtering, GTIN validation
 * and save events. Each test builds its repository on a fresh context and marks its rows with a
 * random tag or code, so searches by that tag see only that test's rows. The order-walk test
 * cannot filter by tag, so it compares against the whole table instead.
 */
using Shared.Common.Validators;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DB.Repositories;
using Shared.DB.Services;
using Shared.Events;
using Shared.Events.Services;
using Tests.DataModel;
using Xunit;

namespace Tests.Repositories;

/// <summary>
/// The repositories over a migrated SQLite database; each test makes its own rows under a tag of its
/// own, so tests sharing the database do not see each other's rows.
/// </summary>
public class RepositoryTests : IClassFixture<MigratedDatabase>
{
    private readonly MigratedDatabase _database;

    public RepositoryTests(MigratedDatabase database) => _database = database;

    /// <summary>
    /// Adds one driver per name, named "tag name", in the given order, and returns the stored
    /// entities with their ids.
    /// </summary>
    private async Task<List<Driver>> AddDriversAsync(DBDriverRepository repository, string tag, params string[] names)
    {
        var drivers = new List<Driver>();
        foreach (var name in names) drivers.Add(await repository.AddAsync(new Driver { Name = $"{tag} {name}", Active = true }));
        return drivers;
    }

    [Fact]
    public async Task CustomerIsFoundByCodeAndVatNumber()
    {
        using var db = _database.NewContext();
        var repository = new DBCustomerRepository(db);
        // A random code and VAT number keep this customer apart from rows that other tests in the
        // class add.
        var customer = await repository.AddAsync(new Customer { Code = "C-" + Guid.NewGuid().ToString("N")[..8], Name = "Cliente", VatNumber = "PT" + Random.Shared.Next(100000000, 999999999) });

        Assert.Equal(customer.Id, (await repository.FindByCodeAsync(customer.Code))?.Id);
        Assert.Equal(customer.Id, (await repository.FindByVatNumberAsync(customer.VatNumber))?.Id);
        Assert.Null(await repository.FindByCodeAsync("no-such-code"));
    }

    [Fact]
    public async Task SearchMatchesTextFieldsCaseInsensitivelyAndAGuidFieldExactly()
    {
        using var db = _database.NewContext();
        var repository = new DBDriverRepository(db);
        var tag = "S" + Guid.NewGuid().ToString("N")[..8];
        var drivers = await AddDriversAsync(repository, tag, "Ana", "Rui", "Rita");

        // The lower-cased tag still matches all three names, which shows the search ignores case.
        Assert.Equal(3, await repository.GetCountAsync(tag.ToLowerInvariant()));
        // The second driver's id as a string matches that driver and no other.
        Assert.Equal(1, await repository.GetCountAsync(drivers[1].Id!.Value.ToString()));
        // A random GUID matches no id and no name.
        Assert.Equal(0, await repository.GetCountAsync(Guid.NewGuid().ToString()));
    }

    [Fact]
    public async Task PagesFollowTheGivenOrder()
    {
        using var db = _database.NewContext();
        var repository = new DBDriverRepository(db);
        var tag = "P" + Guid.NewGuid().ToString("N")[..8];
        await AddDriversAsync(repository, tag, "A", "B", "C", "D", "E");
        var descending = new List<OrderCriterion<Driver>> { new(d => d.Name, SortDirection.Descending) };

        // Pages start at 1. With five names sorted descending (E, D, C, B, A) and two per page,
        // page 2 holds C and B, and page 3 holds only A.
        var page2 = await repository.GetPaginated2Async(2, 2, tag, descending);

        Assert.Equal([$"{tag} C", $"{tag} B"], page2.Select(d => d.Name));
        Assert.Equal([$"{tag} A"], (await repository.GetPaginated2Async(3, 2, tag, descending)).Select(d => d.Name));
    }

    [Fact]
    public async Task FirstLastNextAndPreviousWalkTheOrder()
    {
        using var db = _database.NewContext();
        var repository = new DBDriverRepository(db);
        await AddDriversAsync(repository, "W" + Guid.NewGuid().ToString("N")[..8], "A", "B", "C");
        var byName = new List<OrderCriterion<Driver>> { new(d => d.Name, SortDirection.Ascending) };
        // The expected order is built from every driver in the table, sorted ordinally, because
        // first, last, next and previous are not limited to this test's tag.
        var ordered = (await repository.GetAllAsync()).OrderBy(d => d.Name, StringComparer.Ordinal).Select(d => d.Id).ToList();

        Assert.Equal(ordered[0], (await repository.GetFirstAsync(byName))?.Id);
        Assert.Equal(ordered[^1], (await repository.GetLastAsync(byName))?.Id);
        // Next and previous are taken relative to the second driver in the whole order.
        Assert.Equal(ordered[2], (await repository.GetNextAsync(ordered[1]!.Value, byName))?.Id);
        Assert.Equal(ordered[0], (await repository.GetPreviousAsync(ordered[1]!.Value, byName))?.Id);
        // There is no neighbour past either end, so both calls must return null.
        Assert.Null(await repository.GetNextAsync(ordered[^1]!.Value, byName));
        Assert.Null(await repository.GetPreviousAsync(ordered[0]!.Value, byName));
    }

    [Fact]
    public async Task SoftDeleteHidesTheRowUnlessDeletedRowsAreAskedFor()
    {
        using var db = _database.NewContext();
        var repository = new DBDriverRepository(db);
        var driver = (await AddDriversAsync(repository, "D" + Guid.NewGuid().ToString("N")[..8], "X"))[0];

        // DeleteAsync returns true and marks the row as deleted, as the includeDeleted read below
        // shows.
        Assert.True(await repository.DeleteAsync(driver.Id!.Value));

        Assert.DoesNotContain(await repository.GetAllAsync(), d => d.Id == driver.Id);
        Assert.Contains(await repository.GetAllAsync(includeDeleted: true), d => d.Id == driver.Id && d.IsDeleted);
        // FindByIdAsync applies the same filter, so it no longer finds the row.
        Assert.Null(await repository.FindByIdAsync(driver.Id!.Value));
    }

    /// <summary>
    /// Builds the auth service on a user service over the given context, and also hands out the
    /// user service for the PIN checks.
    /// </summary>
    private static DBAuthService Auth(Shared.Data.DbContexts.AppDbContext db, out DBUserService users)
    {
        users = new DBUserService(db, new DBUserRepository(db), new EntityEventStore());
        return new DBAuthService(users, new EntityEventStore());
    }

    [Fact]
    public async Task LoginByPinFindsTheSeededAdmin()
    {
        using var db = _database.NewContext();
        var auth = Auth(db, out var users);

        var login = await auth.LoginWithPinCode("000999");

        Assert.Equal("sa", login?.User.Username);
        Assert.Null(await auth.LoginWithPinCode("999000"));
        Assert.True(await users.PinCodeExistsAsync("000999"));
        // Passing the admin's own id leaves that user out of the check, so the admin's own PIN
        // does not count as taken.
        Assert.False(await users.PinCodeExistsAsync("000999", login!.Value.User.Id));
    }

    [Fact]
    public async Task LoginByPasswordChecksTheStoredBCryptHash()
    {
        using var db = _database.NewContext();
        var auth = Auth(db, out var users);
        var username = "u" + Guid.NewGuid().ToString("N")[..8];
        // The password is stored as a BCrypt hash, so Login has to verify the plain text against
        // the hash.
        await users.SaveAsync(new User { Username = username, Name = "Operador", Password = BCrypt.Net.BCrypt.HashPassword("segredo"), PinCode = "4321", Active = true });

        Assert.Equal(username, (await auth.Login(username, "segredo"))?.User.Username);
        Assert.Null(await auth.Login(username, "errada"));
        Assert.Null(await auth.Login("ninguem", "segredo"));
    }

    [Fact]
    public async Task OnlyUnfinishedRunsOfTheGraderAreResumed()
    {
        using var db = _database.NewContext();
        var runs = new DBProductionRunRepository(db);
        var statuses = await new DBProductionRunStatusRepository(db).GetAllAsync();
        var graderType = (await new DBEggGraderTypeRepository(db).GetAllAsync())[0];
        var grader = (await new DBEggGraderRepository(db).AddAsync(new EggGrader { Code = "G" + Guid.NewGuid().ToString("N")[..6], EggGraderTypeId = graderType.Id, LocationId = Location.ProductionId })).Id!.Value;
        // Builds a run on this test's grader that started the given number of hours ago, with the
        // status that has the given code.
        ProductionRun Run(string status, int hoursAgo) => new() { EggGraderId = grader, OriginLocationId = Location.ProductionId, DestinationLocationId = Location.ProductionId, StartDateTime = DateTime.Now.AddHours(-hoursAgo), ProductionRunStatusId = statuses.Single(s => s.Code == status).Id };
        await runs.AddAsync(Run("finished", 3));
        var open = await runs.AddAsync(Run("in_progress", 2));
        await runs.AddAsync(Run("canceled", 1));

        // Of the three runs, only the in_progress one is unfinished; the finished and canceled
        // runs are passed over.
        Assert.Equal(open.Id, (await runs.FindUnfinishedByEggGraderIdAsync(grader))?.Id);
        Assert.Null(await runs.FindUnfinishedByEggGraderIdAsync(Guid.NewGuid()));
    }

    [Fact]
    public async Task GraderLayingHousesGivenByTheirLocationsAreStoredWithTheirLocations()
    {
        using var db = _database.NewContext();
        var locations = new DBLocationRepository(db);
        var code = "H" + Guid.NewGuid().ToString("N")[..8];
        var houses = new[] { await locations.AddAsync(new Location { Code = code + "1", Name = "Pavilhão 1", TypeId = LocationType.WarehouseId, Active = true }),
                             await locations.AddAsync(new Location { Code = code + "2", Name = "Pavilhão 2", TypeId = LocationType.WarehouseId, Active = true }) };
        var graders = new DBEggGraderService(db, new DBEggGraderRepository(db), new DBEggGraderLayingHouseRepository(db), new DBEggGraderProductMappingRepository(db), new EntityEventStore());
        var graderType = (await new DBEggGraderTypeRepository(db).GetAllAsync())[0];

        // Each laying house is given only through its Location navigation, with no LocationId set,
        // and the save must store the location ids from those navigations.
        var grader = await graders.SaveAsync(new EggGrader { Code = code, EggGraderTypeId = graderType.Id, LocationId = Location.ProductionId, LayingHouses = houses.Select(h => new EggGraderLayingHouse { Location = h }).ToList() });

        var stored = await new DBEggGraderLayingHouseRepository(db).GetByEggGraderIdAsync(grader!.Id!.Value);
        // Both sides are sorted, because the order in which rows are stored is not asserted.
        Assert.Equal(houses.Select(h => h.Id).Order(), stored.Select(h => h.LocationId).Order());
    }

    [Fact]
    public async Task LocationFilterReadsTheTypeFlagsAndLeavesVirtualLocationsOutByDefault()
    {
        using var db = _database.NewContext();
        var repository = new DBLocationRepository(db);
        var parent = await repository.AddAsync(new Location { Code = "L" + Guid.NewGuid().ToString("N")[..8], Name = "Armazém", TypeId = LocationType.WarehouseId, Active = true });
        var real = await repository.AddAsync(new Location { Code = parent.Code + "R", Name = "Real", TypeId = LocationType.WarehouseId, ParentId = parent.Id, Active = true });
        await repository.AddAsync(new Location { Code = parent.Code + "V", Name = "Virtual", TypeId = LocationType.WarehouseId, ParentId = parent.Id, IsVirtual = true, Active = true });

        // With IsVirtual left at its default, the filter must leave the virtual child out, so only
        // the real child is returned.
        var children = await repository.GetAllAsync(new LocationFilter { ParentId = parent.Id, HasStock = true });

        Assert.Equal([real.Id], children.Select(l => l.Id));
        // Setting IsVirtual to null lifts that default, so both children are returned.
        Assert.Equal(2, (await repository.GetAllAsync(new LocationFilter { ParentId = parent.Id, IsVirtual = null })).Count);
    }

    /// <summary>
    /// The last digit is a GS1 check digit. For 560123456789, the digits weighted 3 and 1
    /// alternately from the right sum to 118, and (10 − 118 % 10) % 10 = 2, so 5601234567892 passes
    /// and the same code ending in 6 fails. For 9638507 the weighted sum is 86, which gives the 4
    /// in 96385074. An empty value is refused.
    /// </summary>
    [Theory]
    [InlineData("5601234567892", true)]
    [InlineData("5601234567896", false)]
    [InlineData("", false)]
    [InlineData("96385074", true)]
    public void PackagingGtinMustCarryItsCheckDigit(string gtin, bool valid)
    {
        var result = new ProductPackagingValidator().Validate(new ProductPackaging { Name = "Caixa", Quantity = 6, GTIN = gtin });

        Assert.Equal(valid, result.IsValid);
    }

    [Fact]
    public async Task ServiceSaveRaisesCreatedThenUpdatedToAHandlerOnTheBaseEvent()
    {
        using var db = _database.NewContext();
        var store = new EntityEventStore();
        var received = new List<EntityChangedEvent<Driver>>();
        // The handler is registered for the base EntityChangedEvent<Driver>, so it must also
        // receive the created and updated subclasses.
        store.RegisterHandler<EntityChangedEvent<Driver>>(received.Add);
        var service = new DBDriverService(db, new DBDriverRepository(db), store);
        var driver = new Driver { Name = "Evento", Active = true };

        await service.SaveAsync(driver);
        // Saving the same instance again, now that it holds its id, counts as an update.
        await service.SaveAsync(driver);

        Assert.IsType<EntityCreatedEvent<Driver>>(received[0]);
        Assert.IsType<EntityUpdatedEvent<Driver>>(received[1]);
        // Both events carry the driver whose Id the first save filled in.
        Assert.All(received, e => Assert.Equal(driver.Id, e.Entity.Id));
    }
}
