/*
 * Tests how IProductionRunService turns a GTIN scan at a grader into quantities on a production
 * order. NewRunAsync seeds a series, a warehouse, a grader, the raw egg product, the packaging
 * with its product, the pavillions and a BOM. It saves an in-progress production order for 10
 * packs through IDocumentService, then adds a run whose single product points at that order and
 * whose supplies are one accumulator per pavillion. The tests scan the packaging GTIN and check
 * the order's produced and issued lines, their allocations and the produced counts.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Entities;
using Shared.Data.Enums;
using Shared.Interfaces;
using Xunit;

namespace Tests.Services;

public class ProductionRunServiceTests : IDisposable
{
    /// <summary>
    /// Set on the packaging and sent with each scan.
    /// </summary>
    private const string Gtin = "05601234567890";
    /// <summary>
    /// Ids of rows the tests expect the database to hold already; they are referenced but never
    /// inserted here.
    /// </summary>
    private static readonly Guid ProductionOrderTypeId = Guid.Parse("E5A5D53F-970E-409C-ACFC-E72876B2BF35");
    private static readonly Guid FreeRangeId = Guid.Parse("0b895690-9c81-48ea-a8c0-8209c86b3baa");
    private static readonly Guid InProgressRunId = Guid.Parse("01F9D154-599C-4980-AB0E-D53414224425");
    private static readonly Guid QuantityTrackingId = Guid.Parse("B850AB42-E99C-4A5B-B5A5-6B9D330D085B");
    private static readonly Guid LotTrackingId = Guid.Parse("7F162576-0291-499B-B893-C90D45C52B16");

    private readonly ServiceDatabase _database = new();

    public void Dispose() => _database.Dispose();

    /// <summary>
    /// Every product is free-range, active, counted in base units and expires after 28 days; only
    /// the reference, type and stock tracking vary.
    /// </summary>
    private static Product NewProduct(string reference, Guid productTypeId, Guid stockTrackingTypeId) => new()
    {
        Reference = reference, Name = reference, UOMId = UOM.BaseUnitId, ProductTypeId = productTypeId, StockTrackingTypeId = stockTrackingTypeId,
        ActivityStatusId = ActivityStatus.ActiveId, EggProductionSystemId = FreeRangeId, ExpirationDays = 28,
    };

    /// <summary>
    /// A production order for the packaging's product and an in-progress run on a grader, fed by one
    /// accumulator supply from each pavillion; it returns the order and the grader's id.
    /// </summary>
    private async Task<(Document Order, Guid GraderId)> NewRunAsync(Product rawEgg, ProductPackaging packaging, params Location[] pavillions)
    {
        var packed = packaging.Product;
        var series = new Series { Code = "P", Name = "Produção", Active = true };
        var warehouse = new Location { Code = "A1", Name = "Armazém 1", TypeId = LocationType.WarehouseId, Active = true };
        var bom = new BOM { Name = "Ovos 6", BaseQuantity = 1, FreshEggQuantity = 1, ActivityStatusId = ActivityStatus.ActiveId };
        var grader = new EggGrader { Code = "G1", Name = "Classificadora 1", Location = warehouse, EggGraderTypeId = Guid.Parse("FEA8F5CC-C27B-4EA9-8A86-68D7ED0812E9") };
        using (var db = _database.NewContext())
        {
            db.AddRange(series, warehouse, rawEgg, packaging, grader);
            db.AddRange(pavillions);
            db.SaveChanges();
            // The first save gives the packed product its id, saved through the packaging, and the
            // BOM needs that id before it can be added.
            bom.ProductId = packed.Id!.Value;
            db.Add(bom);
            db.SaveChanges();
        }

        // The order goes through SaveDocumentAsync so it is stored like any other document; the
        // run product links to it by order.Id.
        var order = await _database.Get<IDocumentService>().SaveDocumentAsync(new Document
        {
            DocumentType = (await _database.Get<IDocumentTypeService>().FindByIdAsync(ProductionOrderTypeId))!,
            Series = series,
            DocumentStatus = (await _database.Get<IDocumentStatusService>().FindByCodeAsync(DocumentStatus.InProgress))!,
            Date = DateTime.Today,
            Product = packed,
            ProductPackaging = packaging,
            OriginLocation = warehouse,
            DestinationLocation = warehouse,
            QuantityPlanned = 10,
        });
        using (var db = _database.NewContext())
        {
            // The run is saved straight to the context with one product for the packaging and BOM.
            // Its supplies take the pavillion ids assigned by the earlier save.
            db.Add(new ProductionRun
            {
                Date = DateTime.Today, EggGraderId = grader.Id, ProductionRunStatusId = InProgressRunId, OriginLocationId = warehouse.Id, DestinationLocationId = warehouse.Id, EggProductionSystemId = FreeRangeId,
                ProductionRunProducts = [new ProductionRunProduct { ProductId = packed.Id, ProductPackagingId = packaging.Id, BOMId = bom.Id, ProductionOrderDocumentId = order.Id, PlannedQuantity = 10, ProductionStateId = Guid.Parse("8C5F1415-FD8C-41BF-AFB4-01AB19CD724B") }],
                ProductionRunSupplies = pavillions.Select(p => new ProductionRunSupply { InfeedTypeCode = InfeedTypeCode.Accumulator, PavillionId = p.Id, EggProductionSystemId = FreeRangeId, ProductionRunSupplyStatusId = Guid.Parse("43695911-35EC-497D-9BFE-2089BF768AE6") }).ToList(),
            });
            db.SaveChanges();
        }
        // The grader id is what the scan calls take to find the run.
        return (order, grader.Id!.Value);
    }

    private static Location NewPavillion(string code) => new() { Code = code, Name = code, EggProducerCode = "2PT0001", TypeId = Guid.Parse("0f550165-5cef-4445-9e76-2eeafe281b15"), Active = true };

    [Fact]
    public async Task EachScanOfAPackagingGtinAddsTheProducedAndConsumedQuantities()
    {
        // Two boxes per pack, so a line quantity left out of the issue would show.
        const double boxesPerPack = 2.0;
        var pavillion = NewPavillion("PV1");
        var rawEgg = NewProduct("OVO-F", ProductType.RawEggId, LotTrackingId);
        var box = NewProduct("CX6", ProductType.PackingMaterialId, QuantityTrackingId);
        var packed = NewProduct("OVO-6", ProductType.PackagedEggId, QuantityTrackingId);
        var packaging = new ProductPackaging { Product = packed, Name = "Caixa de 6", Quantity = 6, GTIN = Gtin, ProductPackagingLines = [new ProductPackagingLine { Product = box, Quantity = boxesPerPack, UOMId = UOM.BaseUnitId }] };
        var (order, graderId) = await NewRunAsync(rawEgg, packaging, pavillion);

        var productionRuns = _database.Get<IProductionRunService>();
        // Two scans of the same GTIN should give 2 packs of 6: 12 eggs and 2 × 2 = 4 boxes.
        await productionRuns.IncrementProductionRunProductQuantityByEggGraderIdAsync(graderId, Gtin);
        await productionRuns.IncrementProductionRunProductQuantityByEggGraderIdAsync(graderId, Gtin);

        using (var db = _database.NewContext())
        {
            var lines = await db.DocumentLines.Include(l => l.DocumentLineAllocations).Where(l => l.DocumentId == order.Id).ToListAsync();
            // Each pack of 6 takes 6 fresh eggs (1 per egg in the BOM) from the pavillion and its packaging line's boxes.
            var eggs = Assert.Single(lines, l => l.DocumentLineType == DocumentLineType.Produced);
            Assert.Equal((12.0, 12.0), (eggs.Quantity, eggs.DocumentLineAllocations.Sum(a => a.Quantity)));
            // The eggs are drawn as the raw egg product from the pavillion, not from the
            // warehouse.
            Assert.All(eggs.DocumentLineAllocations, a => Assert.Equal((rawEgg.Id, pavillion.Id), (a.ProductId, a.OriginLocationId)));
            var boxes = Assert.Single(lines, l => l.DocumentLineType == DocumentLineType.Issued);
            // The issued line and its allocations both carry 4 boxes, because the packaging line's
            // quantity is multiplied by the number of packs.
            Assert.Equal((2 * boxesPerPack, box.Id, 2 * boxesPerPack), (boxes.Quantity, boxes.ProductId, boxes.DocumentLineAllocations.Sum(a => a.Quantity)));

            // Both the order's QuantityProduced and the run product's Quantity count packs, not
            // eggs.
            Assert.Equal(2, (await db.Documents.SingleAsync(d => d.Id == order.Id)).QuantityProduced);
            Assert.Equal(2, (await db.ProductionRunProducts.SingleAsync()).Quantity);
        }
    }

    [Fact]
    public async Task AScanSharesItsEggsAmongTheAccumulatorSupplies()
    {
        var packed = NewProduct("OVO-6", ProductType.PackagedEggId, QuantityTrackingId);
        // Without packaging lines, a scan writes only the egg line.
        var packaging = new ProductPackaging { Product = packed, Name = "Caixa de 6", Quantity = 6, GTIN = Gtin, ProductPackagingLines = [] };
        // Two pavillions give the run two accumulator supplies to share the eggs.
        var (order, graderId) = await NewRunAsync(NewProduct("OVO-F", ProductType.RawEggId, LotTrackingId), packaging, NewPavillion("PV1"), NewPavillion("PV2"));

        await _database.Get<IProductionRunService>().IncrementProductionRunProductQuantityByEggGraderIdAsync(graderId, Gtin);

        using (var db = _database.NewContext())
        {
            // One pack of 6 takes 6 fresh eggs in all, half from each pavillion.
            var eggs = await db.DocumentLines.Include(l => l.DocumentLineAllocations).SingleAsync(l => l.DocumentId == order.Id && l.DocumentLineType == DocumentLineType.Produced);
            Assert.Equal(6.0, eggs.Quantity);
            // The allocations are compared in order, each holding 3 of the 6 eggs.
            Assert.Equal(new[] { 3.0, 3.0 }, eggs.DocumentLineAllocations.Select(a => a.Quantity));
        }
    }
}
