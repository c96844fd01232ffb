/*
 * Tests how the production run model works out replenishments and lane outputs. The first test
 * stores two packing materials and receives stock of both at a new barn's reception with a
 * finished RM document. It then asks the replenishment service about a run whose origin is that
 * reception. The other two tests build run models in memory only and check what GetLaneOutputs
 * puts on a lane. Only the first test touches the database, through its own scope from the shared
 * TerminalServices fixture.
 */
using Microsoft.Extensions.DependencyInjection;
using Shared.Common.Models;
using Shared.Common.Services;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Interfaces;
using Xunit;

namespace Tests.TerminalScreens;

/// <summary>
/// The production screen's replenishments: the packing materials a run's products need, set against
/// the stock at the run's component warehouse.
/// </summary>
public class ProductionReplenishmentTests : IClassFixture<TerminalServices>
{
    private readonly TerminalServices _services;

    public ProductionReplenishmentTests(TerminalServices services) => _services = services;

    /// <summary>
    /// The reference is the name's first three characters followed by six random hex digits, so
    /// products added by repeated calls do not collide. The name needs at least three characters,
    /// or the range slice throws.
    /// </summary>
    private static async Task<Product> PackingMaterialAsync(AppDbContext db, string name)
    {
        var product = new Product
        {
            Reference = name[..3] + Guid.NewGuid().ToString("N")[..6], Name = name, ProductTypeId = ProductType.PackingMaterialId, UOMId = UOM.BaseUnitId,
            ActivityStatusId = ActivityStatus.ActiveId, StockTrackingTypeId = new Guid("D7941425-0836-4613-A9A5-C8F676B26B16")
        };
        db.Add(product);
        await db.SaveChangesAsync();
        // ProductType is set on the instance after the save. Code that is handed this product
        // therefore sees the type navigation and not only its id.
        product.ProductType = await db.ProductTypes.FindAsync(ProductType.PackingMaterialId);
        return product;
    }

    [Fact]
    public async Task A_run_needs_its_bom_and_packaging_materials_per_planned_unit_and_lists_the_other_stock_as_returnable()
    {
        var scope = _services.NewScope();
        var db = scope.GetRequiredService<AppDbContext>();
        var barn = await Barn.CreateAsync(scope);
        var box = await PackingMaterialAsync(db, "Caixa");
        var label = await PackingMaterialAsync(db, "Etiqueta");
        var documentTypes = await scope.GetRequiredService<IDocumentTypeService>().GetAllAsync();
        var statuses = await scope.GetRequiredService<IDocumentStatusService>().GetAllAsync();
        // Each receipt line carries one allocation into the reception with the line's full
        // quantity.
        DocumentLine Receive(Product product, double quantity) => new()
        {
            ProductId = product.Id, UOMId = UOM.BaseUnitId, Quantity = quantity,
            DocumentLineAllocations = [new DocumentLineAllocation { ProductId = product.Id, UOMId = UOM.BaseUnitId, Quantity = quantity, DestinationLocationId = barn.Reception.Id }]
        };
        // This finished RM document puts 50 boxes and 20 labels in stock at the reception, which
        // is the run's origin location below.
        await scope.GetRequiredService<IDocumentService>().SaveDocumentAsync(new Document
        {
            Series = barn.Series, DocumentType = documentTypes.First(t => t.Code == "RM"), DocumentStatusId = statuses.First(s => s.Code == "finished").Id,
            Date = DateTime.Now, DestinationLocationId = barn.Reception.Id, DocumentLines = [Receive(box, 50), Receive(label, 20)]
        });

        // Two run products share the box. The first plans 5 units, using 2 boxes each by its BOM
        // and 1 each by its packaging. The second plans 0 units, using 3 boxes by its BOM and
        // nothing by its packaging.
        var run = new ProductionRunModel(new ProductionRun
        {
            OriginLocation = barn.Reception,
            ProductionRunProducts =
            [
                new ProductionRunProduct
                {
                    Product = barn.Eggs, PlannedQuantity = 5,
                    BOM = new BOM { Lines = [new BOMLine { Product = box, ProductQuantity = 2 }] },
                    ProductPackaging = new ProductPackaging { ProductPackagingLines = [new ProductPackagingLine { Product = box, Quantity = 1 }] }
                },
                new ProductionRunProduct
                {
                    Product = barn.Eggs, PlannedQuantity = 0,
                    BOM = new BOM { Lines = [new BOMLine { Product = box, ProductQuantity = 3 }] },
                    ProductPackaging = new ProductPackaging { ProductPackagingLines = [] }
                }
            ]
        });

        var replenishments = await scope.GetRequiredService<ProductionReplenishmentService>().CalculateReplenishmentsAsync(run);

        var boxes = Assert.Single(replenishments, r => r.Product.Id == box.Id);
        // The expected box quantity is 2 × 5 from the first BOM, plus 1 × 5 from its packaging,
        // plus 3 × 1 from the second product. A planned quantity of 0 is counted there as one
        // unit, which gives 18 against 50 in stock.
        Assert.Equal((true, 2 * 5 + 1 * 5 + 3 * 1, 50.0), (boxes.IsRequired, boxes.Quantity, boxes.Stock));
        var labels = Assert.Single(replenishments, r => r.Product.Id == label.Id);
        // The label is in no BOM and no packaging. It is still listed, as not required with
        // quantity 0, and shows its 20 in stock.
        Assert.Equal((false, 0.0, 20.0), (labels.IsRequired, labels.Quantity, labels.Stock));
    }

    [Fact]
    public void A_lane_of_a_product_without_egg_sizes_gets_an_empty_size_description()
    {
        // Lane "1" and an empty egg size mapping give exactly one lane output. Assert.Equal with
        // "" fails on null as well as on any text.
        var run = new ProductionRunModel(new ProductionRun
        {
            PackingCenterLocation = new Location { Name = "Centro", PackingCentreCode = "PT1" },
            ProductionRunProducts =
            [
                new ProductionRunProduct
                {
                    LanesStr = "1", BOM = new BOM { FreshEggQuantity = 1 },
                    Product = new Product { Name = "Ovos", EggGrade = new EggGrade { Name = "A" }, ProductEggSizeMappings = [] }
                }
            ]
        });

        Assert.Equal("", Assert.Single(run.GetLaneOutputs()).EggSizeDescription);
    }

    [Fact]
    public void A_lane_output_carries_the_best_before_date_of_its_run_product()
    {
        // The date is taken relative to today so the test does not depend on when it runs.
        var bestBefore = DateTime.Today.AddDays(28);
        var run = new ProductionRunModel(new ProductionRun
        {
            PackingCenterLocation = new Location { Name = "Centro", PackingCentreCode = "PT1" },
            ProductionRunProducts =
            [
                new ProductionRunProduct
                {
                    LanesStr = "1", BOM = new BOM { FreshEggQuantity = 1 }, BestBeforeDate = bestBefore,
                    Product = new Product { Name = "Ovos", EggGrade = new EggGrade { Name = "A" }, ProductEggSizeMappings = [] }
                }
            ]
        });

        // The best before date is expected to pass unchanged from the run product to its single
        // lane output.
        Assert.Equal(bestBefore, Assert.Single(run.GetLaneOutputs()).BestBeforeDate);
    }
}
