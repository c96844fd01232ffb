/*
 * Works out how much packaging material a quantity of a packed product needs, one level of its
 * pack spec at a time, and can then fill in how much of each material is in stock at a location.
 * GetPackagingMaterialsAsync walks the levels from 1 upward, feeding each level's count into the
 * next one and adding separator entries where a level defines them. GetPackagingMaterialStockAsync
 * reuses that list and sets AvailableQuantity from inventory stock levels. Every entry is reported
 * in the system base unit.
 */
using Shared.DB.Interfaces;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB;
using Shared.Data.Models;
using Shared.Interfaces;
using Shared.Data.Filters;
using Shared.Data;

namespace Shared.DB.Services
{
    public class DBPackagingMaterialService : IPackagingMaterialService
    {
        private readonly IInventoryRepository _inventoryRepository;
        private readonly IUOMService _uomService;

        public DBPackagingMaterialService(AppDbContext dbContext, IInventoryRepository inventoryRepository, IUOMService uomService)
        {
            _inventoryRepository = inventoryRepository;
            _uomService = uomService;
        }

        public async Task<List<PackagingMaterialStockModel>> GetPackagingMaterialsAsync(PackSpecProduct packSpecProduct, double quantity)
        {
            var packSpec = packSpecProduct.PackSpec;
            if (packSpec == null)
            {
                return new List<PackagingMaterialStockModel>();
            }

            var packSpecLevels = packSpec.PackSpecLevels ?? new List<PackSpecLevel>();
            // Order by LevelNumber, make sure the deepest level is highest and layer number 1 is the lowest
            var orderedLevels = packSpecLevels.OrderBy(m => m.LevelNumber);
            // Holds the previous level's count. It is zero on level 1, so a separator there gets a
            // negative floor and is skipped.
            double previousLayerQuantity = 0;
            var packagingMaterialsStock = new List<PackagingMaterialStockModel>();
            var baseUnit = await _uomService.GetSystemBaseUnitAsync();

            foreach (var level in orderedLevels)
            {
                // Only each level's first material is used; First throws if a level has none.
                var material = level.PackSpecMaterials.First();
                double requiredQuantity = 0;

                // Level 1 counts how many packing units the quantity fills, scaling both sides by
                // UOM factor and rounding down. Example: 100 at factor 12 is 1200, and a material
                // of 6 at factor 1 gives floor(1200 / 6) = 200.
                if (level.LevelNumber == 1)
                {
                    var packingUnitQuantity = material.Quantity * material.UOM!.Factor;
                    requiredQuantity = Math.Floor((quantity * packSpecProduct.TotalQuantityUOM.Factor) / packingUnitQuantity);
                }
                else if (level.LevelNumber == orderedLevels.Count())
                {
                    requiredQuantity = 1;
                }
                else
                {
                    // Middle levels multiply the previous count, e.g. 200 * 2 = 400.
                    requiredQuantity = previousLayerQuantity * material.Quantity;
                }

                var packagingMaterialStock = new PackagingMaterialStockModel()
                {
                    Product = material.Product,
                    UOM = baseUnit,
                    RequiredQuantity = requiredQuantity,
                    AvailableQuantity = 0,
                };

                if (material.QuantityPerLayer > 0)
                {
                    // separator product
                    if (material.SeparatorProductId != null)
                    {
                        // Separators go between layers of the previous level: 200 items at 50 per
                        // layer make 4 layers and floor(199 / 50) = 3 separators.
                        var separatorQuantity = Math.Floor((previousLayerQuantity - 1) / material.QuantityPerLayer);
                        if (separatorQuantity > 0)
                        {
                            var separatorPackagingMaterialStock = new PackagingMaterialStockModel()
                            {
                                Product = material.SeparatorProduct,
                                UOM = baseUnit,
                                RequiredQuantity = separatorQuantity,
                                AvailableQuantity = 0,
                            };

                            packagingMaterialsStock.Add(separatorPackagingMaterialStock);
                        }
                    }
                }


                packagingMaterialsStock.Add(packagingMaterialStock);
                previousLayerQuantity = requiredQuantity;
            }

            return packagingMaterialsStock;
        }

        public async Task<List<PackagingMaterialStockModel>> GetPackagingMaterialStockAsync(PackSpecProduct packSpecProduct, double quantity, Guid locationId)
        {
            var packagingMaterials = await GetPackagingMaterialsAsync(packSpecProduct, quantity);

            foreach (var material in packagingMaterials)
            {
                // Stock is fetched per material and filtered again by product id. Available is
                // then summed over the matches, giving 0 when there are none.
                var materialStock = (await _inventoryRepository.GetStockLevelsAsync(new InventoryFilter()
                {
                    LocationId = locationId,
                    ProductId = material.Product.Id!.Value,
                })).Where(sl => sl.Product.Id == material.Product.Id!.Value);

                var availableQuantity = materialStock.Sum(sl => sl.Available);

                material.AvailableQuantity = availableQuantity;
            }

            return packagingMaterials;
        }
    }
}
