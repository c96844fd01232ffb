/*
 * Tests document saving, numbering and status changes, and the stock that these move, against a
 * database from ServiceDatabase that is new for each test. The constructor saves two series, a
 * warehouse and a product counted in base units. Each test builds a stock entry with
 * NewStockEntryAsync, saves it through IDocumentService and changes its status with
 * SetStatusAsync. It then reads stock levels and history through IInventoryService. The line and
 * its allocation carry the same quantity in the Dozen unit, which the tests expect to be converted
 * into base units at a factor of 12.
 */
using System.Data.Common;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Data.Entities.Enums;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DB.Repositories;
using Shared.Interfaces;
using Xunit;

namespace Tests.Services;

/// <summary>
/// Stock entry (SI) documents saved through IDocumentService into a warehouse, in dozens of a
/// product counted in units.
/// </summary>
public class DocumentServiceTests : IDisposable
{
    /// <summary>
    /// Ids of rows these tests expect the database to hold already; they are looked up or
    /// referenced but never inserted here.
    /// </summary>
    private static readonly Guid Dozen = Guid.Parse("671e777c-2576-4667-97ce-a6e16af0f923");
    private static readonly Guid StockEntryTypeId = Guid.Parse("FDE930E4-BCF3-4FC7-A366-103DB4B4B355");
    private static readonly Guid QuantityTrackingId = Guid.Parse("B850AB42-E99C-4A5B-B5A5-6B9D330D085B");
    private static readonly Guid LotTrackingId = Guid.Parse("7F162576-0291-499B-B893-C90D45C52B16");
    private static readonly Guid PalletTypeId = Guid.Parse("9E11699F-333C-48BD-98B1-2FA1C3FE65E1");
    /// <summary>
    /// Read once per class, so every save in a test uses the same date even if the run crosses
    /// midnight.
    /// </summary>
    private static readonly DateTime Today = DateTime.Today;

    private readonly ServiceDatabase _database = new();
    private readonly Series _seriesA = new() { Code = "A", Name = "Série A", Active = true };
    private readonly Series _seriesB = new() { Code = "B", Name = "Série B", Active = true };
    private readonly Location _warehouse = new() { Code = "A1", Name = "Armazém 1", TypeId = LocationType.WarehouseId, Active = true };
    private readonly Product _product = new() { Reference = "P1", Name = "Ovos M", UOMId = UOM.BaseUnitId, ProductTypeId = ProductType.PackagedEggId, StockTrackingTypeId = QuantityTrackingId, ActivityStatusId = ActivityStatus.ActiveId };

    /// <summary>
    /// xUnit builds this class anew for each test, so each test starts with these four rows saved
    /// and their ids filled in by the save, which ProductId relies on.
    /// </summary>
    public DocumentServiceTests()
    {
        using var db = _database.NewContext();
        db.AddRange(_seriesA, _seriesB, _warehouse, _product);
        db.SaveChanges();
    }

    public void Dispose() => _database.Dispose();

    private Guid ProductId => _product.Id!.Value;

    /// <summary>
    /// Builds an open stock entry without saving it: one line of the given dozens and one
    /// allocation of the same quantity into the warehouse. Both the type and series objects and
    /// their ids are set.
    /// </summary>
    private async Task<Document> NewStockEntryAsync(Series series, DateTime date, double dozens)
    {
        var documentType = await _database.Get<IDocumentTypeService>().FindByIdAsync(StockEntryTypeId);
        var open = await _database.Get<IDocumentStatusService>().FindByCodeAsync(DocumentStatus.Open);
        return new Document
        {
            DocumentType = documentType!,
            DocumentTypeId = StockEntryTypeId,
            Series = series,
            SeriesId = series.Id,
            DocumentStatusId = open!.Id,
            Date = date,
            DestinationLocationId = _warehouse.Id,
            DocumentLines =
            [
                new DocumentLine
                {
                    ProductId = ProductId,
                    UOMId = Dozen,
                    Quantity = dozens,
                    DocumentLineAllocations = [new DocumentLineAllocation { ProductId = ProductId, UOMId = Dozen, Quantity = dozens, DestinationLocationId = _warehouse.Id }],
                }
            ],
        };
    }

    private async Task<Document> SaveStockEntryAsync(Series series, DateTime date, double dozens) =>
        await _database.Get<IDocumentService>().SaveDocumentAsync(await NewStockEntryAsync(series, date, dozens));

    private Task SetStatusAsync(Document document, string status) =>
        _database.Get<IDocumentService>().SetDocumentStatusAsync(document.Id!.Value, status);

    [Fact]
    public async Task SavingADocumentNumbersItPerTypeAndSeriesAndRefusesAnEarlierDate()
    {
        // Numbers run per type and series: series A goes 1 then 2, and series B starts again at 1.
        // The barcode joins the type code, the series code and the number padded to six digits.
        var first = await SaveStockEntryAsync(_seriesA, Today, 1);
        var second = await SaveStockEntryAsync(_seriesA, Today, 1);
        var otherSeries = await SaveStockEntryAsync(_seriesB, Today, 1);

        Assert.Equal((1, "SI.A000001"), (first.Number, first.Barcode));
        Assert.Equal((2, "SI.A000002"), (second.Number, second.Barcode));
        Assert.Equal((1, "SI.B000001"), (otherSeries.Number, otherSeries.Barcode));

        // A date before the last series A document is refused. A count of 3 shows that the refused
        // document was not stored.
        var refused = await Assert.ThrowsAsync<Exception>(() => SaveStockEntryAsync(_seriesA, Today.AddDays(-1), 1));
        Assert.Contains("anterior ao último documento", refused.Message);
        Assert.Equal(3, (await _database.Get<IDocumentService>().GetAllOfType(StockEntryTypeId)).Count);
    }

    [Fact]
    public async Task FinishingADocumentPutsItsQuantityInStock()
    {
        var document = await SaveStockEntryAsync(_seriesA, Today, 3);
        // Finishing 3 dozens at a factor of 12 gives 36 base units, all of them available.
        await SetStatusAsync(document, DocumentStatus.Finished);

        var inventory = _database.Get<IInventoryService>();
        var level = Assert.Single(await inventory.GetStockLevelsAsync(new InventoryFilter { ProductId = ProductId }));
        Assert.Equal((3.0, 12.0, 36.0, 36.0), (level.Quantity, level.UOMFactor, level.BaseQuantity, level.BaseAvailable));
        Assert.Equal(_warehouse.Id, level.Location.Id);

        var movement = Assert.Single(await inventory.GetStockHistoryAsync(ProductId));
        // Quantity and Balance are in the line's unit, 3 dozens, while BaseQuantity is 36 units.
        Assert.Equal((3.0, 36.0, 3.0, StockMovementDirection.In), (movement.Quantity, movement.BaseQuantity, movement.Balance, movement.Direction));
        // The current stock answers in base units and is keyed by product id.
        Assert.Equal(36, (await inventory.GetCurrentStockForProductsAsync([ProductId]))[ProductId]);
    }

    [Fact]
    public async Task OnlyStatusesMappedAsMovingStockCount()
    {
        var document = await SaveStockEntryAsync(_seriesA, Today, 3);
        var inventory = _database.Get<IInventoryService>();
        var filter = new InventoryFilter { ProductId = ProductId };

        // "open" moves nothing; "finished" moves stock in; "canceled" takes it back out.
        Assert.Empty(await inventory.GetStockLevelsAsync(filter));
        await SetStatusAsync(document, DocumentStatus.Finished);
        Assert.Single(await inventory.GetStockLevelsAsync(filter));
        // Cancelling a finished document leaves no stock level for the product.
        await SetStatusAsync(document, DocumentStatus.Canceled);
        Assert.Empty(await inventory.GetStockLevelsAsync(filter));
    }

    [Fact]
    public async Task PackagingMaterialConsumedIntoALocationIsStockButNotAvailable()
    {
        var document = await NewStockEntryAsync(_seriesA, Today, 1);
        document.PackagingMaterialAllocations =
        [
            new PackagingMaterialAllocation { ProductId = ProductId, UOMId = UOM.BaseUnitId, Quantity = 5, OriginLocationId = Location.ProductionId, DestinationLocationId = _warehouse.Id, StockMovementType = StockMovementType.Consumed }
        ];
        // With the lines emptied, the only movement is the packaging material allocation of 5 base
        // units from the production location into the warehouse.
        document.DocumentLines = [];
        await SetStatusAsync(await _database.Get<IDocumentService>().SaveDocumentAsync(document), DocumentStatus.Finished);

        var level = Assert.Single(await _database.Get<IInventoryService>().GetStockLevelsAsync(new InventoryFilter { LocationId = _warehouse.Id }));
        // Consumed material counts in Quantity but adds nothing to Available.
        Assert.Equal((5.0, 0.0), (level.Quantity, level.Available));
    }

    [Fact]
    public async Task StockHistoryRunsItsBalanceOldestFirstAndListsNewestFirst()
    {
        // Two entries finished on the same date, 3 dozens and then 2.
        foreach (var dozens in new[] { 3.0, 2.0 })
        {
            await SetStatusAsync(await SaveStockEntryAsync(_seriesA, Today, dozens), DocumentStatus.Finished);
        }

        var history = await _database.Get<IInventoryService>().GetStockHistoryAsync(ProductId);
        // A start date two days ahead leaves out both movements, which are dated today.
        var fromLater = await _database.Get<IInventoryService>().GetStockHistoryAsync(ProductId, new InventoryFilter { StartDate = Today.AddDays(2) });

        // Newest first: the 2 dozen entry shows a running balance of 5 (3 + 2), and the older 3
        // dozen entry a balance of 3.
        Assert.Equal(new[] { (2.0, 5.0), (3.0, 3.0) }, history.Select(m => (m.Quantity, m.Balance)));
        Assert.Empty(fromLater);
    }

    /// <summary>Answers each query a moment later, as a database server across a network does.</summary>
    private sealed class NetworkLikeReads : DbCommandInterceptor
    {
        /// <summary>
        /// A 50 ms delay on each reader widens the window in which overlapping queries would clash;
        /// EF Core throws when a second operation starts on a context before the first has
        /// finished.
        /// </summary>
        public override async ValueTask<InterceptionResult<DbDataReader>> ReaderExecutingAsync(DbCommand command, CommandEventData eventData, InterceptionResult<DbDataReader> result, CancellationToken cancellationToken = default)
        {
            await Task.Delay(50, cancellationToken);
            return result;
        }
    }

    [Fact]
    public async Task StockHistoryReadsItsLookupsOneAfterAnotherOnItsContext()
    {
        await SetStatusAsync(await SaveStockEntryAsync(_seriesA, Today, 3), DocumentStatus.Finished);
        using var shared = _database.NewContext();
        // Reuses the connection of a ServiceDatabase context, so it reads the data saved above,
        // and adds the delaying interceptor.
        using var db = new AppDbContext(new DbContextOptionsBuilder<AppDbContext>().UseSqlite(shared.Database.GetDbConnection()).AddInterceptors(new NetworkLikeReads()).Options);
        // The repository is built by hand so that it and its product, product type and tracking
        // type repositories all run on the delayed context.
        var inventory = new DBInventoryRepository(db, new DBProductRepository(db), new DBProductTypeRepository(db), new DBStockTrackingTypeRepository(db));

        var movement = Assert.Single(await inventory.GetStockHistoryAsync(ProductId));
        Assert.Equal((3.0, 3.0), (movement.Quantity, movement.Balance));
    }

    [Fact]
    public async Task NewLotsAndHandlingUnitsAreStoredWithTheDocument()
    {
        // Switches the product to lot tracking before the documents are built, so that the
        // allocations carry lots.
        using (var db = _database.NewContext())
        {
            var product = await db.Products.FindAsync(ProductId);
            product!.StockTrackingTypeId = LotTrackingId;
            await db.SaveChangesAsync();
        }
        var documents = _database.Get<IDocumentService>();
        // The first document has two allocations and the second has one. Each allocation brings a
        // new lot object with the same code L1 and a new pallet.
        foreach (var units in new[] { 2, 1 })
        {
            var document = await NewStockEntryAsync(_seriesA, Today, 1);
            var line = document.DocumentLines[0];
            line.DocumentLineAllocations = Enumerable.Range(0, units).Select(_ => new DocumentLineAllocation
            {
                ProductId = ProductId, UOMId = Dozen, Quantity = 1, DestinationLocationId = _warehouse.Id,
                Lot = new Lot { Code = "L1", LotTypeId = LotType.PurchasedId, SeriesId = _seriesA.Id, ProductId = ProductId },
                DestinationHandlingUnit = new HandlingUnit { HandlingUnitTypeId = PalletTypeId },
            }).ToList();
            await documents.SaveDocumentAsync(document);
        }

        using var check = _database.NewContext();
        // The lot is inserted by the first allocation and found by product and code afterwards.
        var lot = await check.Lots.SingleAsync();
        Assert.All(await check.DocumentLineAllocations.ToListAsync(), a => Assert.Equal(lot.Id, a.LotId));
        // Labels count on per series, location and day: series, location code, yyMMdd, counter.
        var labels = await check.HandlingUnits.OrderBy(h => h.Counter).Select(h => h.LabelCode).ToListAsync();
        // Counters carry across both documents, 1 to 3, because every allocation shares series A,
        // location A1 and today; the third label ends in 0003.
        Assert.Equal(new[] { 1, 2, 3 }.Select(c => $"AA1{Today:yyMMdd}{c:D4}"), labels);
    }
}
