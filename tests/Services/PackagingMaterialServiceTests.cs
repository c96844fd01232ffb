/*
 * Checks that the packaging material service turns an ordered quantity into the materials of each
 * pack spec level, in level order, with layer separators put in and every line in the base unit.
 * The Level helper builds single-material levels for the test, and each test class instance gets
 * its own migrated database, which Dispose releases.
 */
using Shared.Data.Entities;
using Shared.Interfaces;
using Xunit;

namespace Tests.Services;

public class PackagingMaterialServiceTests : IDisposable
{
    private readonly ServiceDatabase _database = new();

    public void Dispose() => _database.Dispose();

    /// <summary>
    /// Each level holds one material with a UOM factor of 1, so its Quantity is used as given. A
    /// quantityPerLayer of 0 with no separator product gives a level that has no separator sheets,
    /// and in that case SeparatorProduct is left null.
    /// </summary>
    private static PackSpecLevel Level(int number, Product product, double quantity, double quantityPerLayer = 0, Product? separator = null) => new()
    {
        LevelNumber = number,
        PackSpecMaterials =
        [
            new PackSpecMaterial
            {
                Product = product,
                Quantity = quantity,
                UOM = new UOM { Factor = 1 },
                QuantityPerLayer = quantityPerLayer,
                SeparatorProductId = separator?.Id,
                SeparatorProduct = separator!,
            }
        ]
    };

    [Fact]
    public async Task MaterialsForAQuantityFollowThePackSpecLevels()
    {
        var box = new Product { Id = Guid.NewGuid(), Name = "Caixa 30" };
        var tray = new Product { Id = Guid.NewGuid(), Name = "Tabuleiro" };
        var sheet = new Product { Id = Guid.NewGuid(), Name = "Separador" };
        var pallet = new Product { Id = Guid.NewGuid(), Name = "Palete" };
        // Levels given out of order: the service orders them by LevelNumber.
        var packSpecProduct = new PackSpecProduct
        {
            TotalQuantityUOM = new UOM { Factor = 12 },
            PackSpec = new PackSpec { PackSpecLevels = [Level(3, pallet, 1), Level(1, box, 30), Level(2, tray, 2, 10, sheet)] },
        };

        // 100 dozen = 1200 eggs: 40 boxes of 30, trays at 2 per box below, one pallet on top, and
        // floor((40 - 1) / 10) = 3 separators between the layers of level 2, listed before it.
        var materials = await _database.Get<IPackagingMaterialService>().GetPackagingMaterialsAsync(packSpecProduct, 100);

        // The expected tuples follow the order of the result, so this assertion also checks where
        // the separator line sits and not just its count.
        Assert.Equal(new[] { ("Caixa 30", 40.0), ("Separador", 3), ("Tabuleiro", 80), ("Palete", 1) },
            materials.Select(m => (m.Product.Name, m.RequiredQuantity)));
        // The result is expected in the base unit whatever UOM the pack spec materials carried.
        Assert.All(materials, m => Assert.Equal(UOM.BaseUnitId, m.UOM.Id));
    }
}
