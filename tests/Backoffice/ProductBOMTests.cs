/*
 * Saves bills of materials through the client's BOM service against the fixture's server and reads
 * them back with their Lines. The first test stores two lines given by product and unit id. It
 * then saves the read copy with one line left and checks that only that line remains. The second
 * test gives its line Product and UOM objects instead of ids and checks the ids that are stored.
 * The services are built by ActivatorUtilities from the connected client provider.
 */
using Microsoft.Extensions.DependencyInjection;
using Shared.Client.Services;
using Shared.Data.Entities;
using Tests.Api;
using Xunit;

namespace Tests.Backoffice;

// The product screen's save of a BOM (ProductDetailVM → IBOMService → the server's DBBOMService).
public class ProductBOMTests(ApiServerFixture server) : IClassFixture<ApiServerFixture>
{
    /// <summary>
    /// Same stock tracking id that the Backoffice save tests use for their products.
    /// </summary>
    private static readonly Guid QuantityTrackingId = Guid.Parse("B850AB42-E99C-4A5B-B5A5-6B9D330D085B");

    [Fact]
    public async Task BOM_is_stored_with_its_lines_and_a_dropped_line_goes()
    {
        var client = await server.ConnectAsync();
        // ActivatorUtilities fills the constructor arguments from the connected provider, so the
        // service itself need not be registered there.
        var products = ActivatorUtilities.CreateInstance<ApiProductService>(client);
        // The three products differ only in reference and name, so one local function builds them
        // all.
        Product NewProduct(string reference) => new()
        {
            Reference = reference, Name = "Ovos " + reference, UOMId = UOM.BaseUnitId, ProductTypeId = ProductType.PackagedEggId,
            StockTrackingTypeId = QuantityTrackingId, ActivityStatusId = ActivityStatus.ActiveId
        };
        var product = await products.SaveAsync(NewProduct("BOM-1"));
        var box = await products.SaveAsync(NewProduct("BOM-CX"));
        var tray = await products.SaveAsync(NewProduct("BOM-AL"));
        var boms = ActivatorUtilities.CreateInstance<ApiBOMService>(client);

        var bom = await boms.SaveAsync(new BOM
        {
            Name = "Caixa 6", BaseQuantity = 1, ProductId = product!.Id!.Value, ActivityStatusId = ActivityStatus.ActiveId,
            Lines = [new BOMLine { LineNumber = 1, ProductId = box!.Id, ProductQuantity = 1, UOMId = UOM.BaseUnitId },
                     new BOMLine { LineNumber = 2, ProductId = tray!.Id, ProductQuantity = 6, UOMId = UOM.BaseUnitId }]
        });
        var read = await boms.FindByIdAsync(bom!.Id!.Value, [nameof(BOM.Lines)]);
        // Ordering by LineNumber makes the comparison independent of the order in which the lines
        // come back.
        Assert.Equal([box.Id, tray.Id], read!.Lines!.OrderBy(l => l.LineNumber).Select(l => l.ProductId));

        read.Lines = [read.Lines!.Single(l => l.ProductId == tray.Id)];
        await boms.SaveAsync(read);
        var reread = await boms.FindByIdAsync(bom.Id.Value, [nameof(BOM.Lines)]);
        // The remaining line has to be the tray, with its quantity of 6.
        Assert.Equal(6, Assert.Single(reread!.Lines!).ProductQuantity);
    }

    [Fact]
    public async Task BOM_line_given_by_its_product_and_unit_objects_keeps_them()
    {
        var client = await server.ConnectAsync();
        var products = ActivatorUtilities.CreateInstance<ApiProductService>(client);
        var product = await products.SaveAsync(new Product { Reference = "BOM-2", Name = "Ovos BOM-2", UOMId = UOM.BaseUnitId, ProductTypeId = ProductType.PackagedEggId, StockTrackingTypeId = QuantityTrackingId, ActivityStatusId = ActivityStatus.ActiveId });
        var box = await products.SaveAsync(new Product { Reference = "BOM-CX2", Name = "Caixa", UOMId = UOM.BaseUnitId, ProductTypeId = ProductType.PackagedEggId, StockTrackingTypeId = QuantityTrackingId, ActivityStatusId = ActivityStatus.ActiveId });
        var unit = await ActivatorUtilities.CreateInstance<ApiUOMService>(client).FindByIdAsync(UOM.BaseUnitId);
        var boms = ActivatorUtilities.CreateInstance<ApiBOMService>(client);

        // The line carries Product and UOM objects but no ProductId or UOMId.
        var bom = await boms.SaveAsync(new BOM
        {
            Name = "Caixa 6", BaseQuantity = 1, ProductId = product!.Id!.Value, ActivityStatusId = ActivityStatus.ActiveId,
            Lines = [new BOMLine { LineNumber = 1, Product = box, ProductQuantity = 1, UOM = unit }]
        });

        var line = Assert.Single((await boms.FindByIdAsync(bom!.Id!.Value, [nameof(BOM.Lines)]))!.Lines!);
        Assert.Equal((box!.Id, UOM.BaseUnitId), (line.ProductId, line.UOMId));
    }
}
