/*
 * Builds the list of materials a production run needs from its origin location, pairing each
 * product with the stock available there. It loads the origin's stock levels once, keeps only
 * positive availability grouped by product, then walks the run's supplies, its products'
 * bill-of-materials lines and packaging lines. Entries for the same product are merged, and
 * required quantity accumulates on them. When no single run product is selected, every other
 * product with available stock is appended as optional. Each entry's Lines point back to it
 * through Parent and carry one stock level each.
 */
using Shared.Common.Models;
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Shared.Common.Services;

public class ProductionReplenishmentService(
    IInventoryService inventoryService, 
    IProductService productService, 
    IProductTypeService productTypeService)
{
    private readonly IInventoryService _inventoryService = inventoryService;
    private readonly IProductService _productService = productService;
    private readonly IProductTypeService _productTypeService = productTypeService;

    /// <summary>
    /// Setting productionRunProductId skips all supplies, considers only that run product and adds
    /// no optional entries. Entries appear in the order they are first met: supply-derived, then
    /// BOM and packaging materials, then optional stock.
    /// </summary>
    public async Task<List<ProductionReplenishmentModel>> CalculateReplenishmentsAsync(ProductionRunModel productionRunModel, Guid? productionRunProductId = null)
    {
        List<ProductType> productTypes = await _productTypeService.GetAllAsync();

        // First throws InvalidOperationException when no product type has the code "rawegg", so
        // that type must exist even for runs that only use packing material.
        ProductType rawEggProductType = productTypes.First(pt => pt.Code == "rawegg");

        List<ProductionReplenishmentModel> replenishments = [];

        // Stock levels are requested for the run's origin location id; a null OriginLocation
        // passes a null LocationId to the filter.
        List<Shared.Data.Models.StockLevel> inventoryAvailabilities = await _inventoryService.GetStockLevelsAsync(new Data.Filters.InventoryFilter
        {
            LocationId = productionRunModel.OriginLocation?.Id
        });

        // Only levels with Available above zero are kept, grouped by product id so later lookups
        // are one dictionary access; Product.Id must be set or Value throws. Example: levels with
        // Available 5, 0 and 3 for product P become P -> [5, 3].
        var availableStockLevelsByProduct = inventoryAvailabilities
            .Where(sl => sl.Available > 0)
            .GroupBy(sl => sl.Product.Id!.Value)
            .ToDictionary(g => g.Key, g => g.ToList());

        foreach (var supply in productionRunModel.ProductionRunSupplies)
        {
            // A scoped call ignores every supply; an unscoped call ignores only egg infeed
            // supplies.
            if (productionRunProductId.HasValue ||
                supply.InfeedTypeCode == Data.Enums.InfeedTypeCode.EggInfeed)
            {
                continue; // Nothing to do for now
            }

            // Get existing replenishment for this specific product
            var products = await _productService.GetAllAsync(new Data.Filters.ProductFilter
            {
                ProductTypeIds = [rawEggProductType.Id!.Value],
                EggProductionSystemId = productionRunModel.EggProductionSystem!.Id
            });

            // Only an unambiguous match is used; zero or several raw-egg products for the
            // production system leave the list unchanged.
            if (products.Count == 1)
            {
                var product = products.First();
                var replenishment = replenishments.FirstOrDefault(r => r.Product.Id == product.Id);
                if (replenishment == null)
                {
                    replenishment = new ProductionReplenishmentModel
                    {
                        IsRequired = true,
                        Product = product,
                        Quantity = 0,
                        Stock = 0
                    };
                    // Stock is the sum of Available across the product's kept levels, and each
                    // level becomes one line; a product with no positive stock gets Stock 0 and no
                    // lines.
                    foreach (var stockLevel in availableStockLevelsByProduct.TryGetValue(replenishment.Product.Id!.Value, out var levels) ? levels : [])
                    {
                        replenishment.Stock += stockLevel.Available;
                        var line = new ProductionReplenishmentLineModel
                        {
                            Parent = replenishment,
                            StockLevel = stockLevel
                        };
                        replenishment.Lines.Add(line);
                    }
                    replenishments.Add(replenishment);
                }

                replenishment.Quantity += 0;
            }
        }

        var productionRunProducts = productionRunModel.ProductionRunProducts.ToList();
        if (productionRunProductId.HasValue)
        {
            // An id that matches no run product leaves nothing to process, so the result is then
            // built only from what the skipped sections would add, which is nothing.
            productionRunProducts = productionRunProducts.Where(prp => prp.Id == productionRunProductId).ToList();
        }

        foreach (var productionRunProduct in productionRunProducts)
        {
            // Run products missing a product, BOM or packaging are skipped entirely, including
            // their packaging lines.
            if (productionRunProduct.Product != null &&
                productionRunProduct.BOM != null &&
                productionRunProduct.ProductPackaging != null)
            {
                if (productionRunProduct.BOM.Lines != null &&
                    productionRunProduct.BOM.Lines.Count > 0)
                {
                    foreach (var bomLine in productionRunProduct.BOM.Lines)
                    {
                        // Only components whose product type code is "packingmaterial" become
                        // entries; every other BOM component is ignored.
                        if (bomLine.Product.ProductType.Code != "packingmaterial")
                        {
                            continue;
                        }

                        var replenishment = replenishments.FirstOrDefault(r => r.Product.Id == bomLine.Product.Id);
                        if (replenishment == null)
                        {
                            replenishment = new ProductionReplenishmentModel
                            {
                                IsRequired = true,
                                Product = bomLine.Product,
                                Quantity = 0,
                                Stock = 0
                            };
                            foreach (var stockLevel in availableStockLevelsByProduct.TryGetValue(replenishment.Product.Id!.Value, out var levels) ? levels : new())
                            {
                                replenishment.Stock += stockLevel.Available;
                                var line = new ProductionReplenishmentLineModel
                                {
                                    Parent = replenishment,
                                    StockLevel = stockLevel
                                };
                                replenishment.Lines.Add(line);
                            }
                            replenishments.Add(replenishment);
                        }

                        // Per-unit quantity is multiplied by the planned quantity, floored at 1 so
                        // a run product planned as 0 still counts one unit. Example:
                        // ProductQuantity 2 with PlannedQuantity 50 adds 100; with PlannedQuantity
                        // 0 it adds 2. Several run products using the same material add into one
                        // entry.
                        replenishment.Quantity += bomLine.ProductQuantity * Math.Max(productionRunProduct.PlannedQuantity, 1);
                    }
                }

                if (productionRunProduct.ProductPackaging.ProductPackagingLines != null &&
                    productionRunProduct.ProductPackaging.ProductPackagingLines.Count > 0)
                {
                    foreach (var packagingLine in productionRunProduct.ProductPackaging.ProductPackagingLines)
                    {
                        if (packagingLine.Product.ProductType.Code != "packingmaterial")
                        {
                            continue;
                        }
                        // A material can appear in both a BOM line and a packaging line; this
                        // lookup finds the entry created by either path, so their quantities
                        // combine.
                        var replenishment = replenishments.FirstOrDefault(r => r.Product.Id == packagingLine.Product.Id);
                        if (replenishment == null)
                        {
                            replenishment = new ProductionReplenishmentModel
                            {
                                IsRequired = true,
                                Product = packagingLine.Product,
                                Quantity = 0,
                                Stock = 0
                            };
                            foreach (var stockLevel in availableStockLevelsByProduct.TryGetValue(replenishment.Product.Id!.Value, out var levels) ? levels : new())
                            {
                                replenishment.Stock += stockLevel.Available;
                                var line = new ProductionReplenishmentLineModel
                                {
                                    Parent = replenishment,
                                    StockLevel = stockLevel
                                };
                                replenishment.Lines.Add(line);
                            }
                            replenishments.Add(replenishment);
                        }

                        // Scales the same way as BOM lines: Quantity 3 with PlannedQuantity 10
                        // adds 30.
                        replenishment.Quantity += packagingLine.Quantity * Math.Max(productionRunProduct.PlannedQuantity, 1);
                    }
                }
            }
        }

        if (!productionRunProductId.HasValue)
        {
            // Taken before optional entries are added, so a product already listed as required is
            // never added a second time.
            var processedProductIds = new HashSet<Guid>(replenishments.Select(r => r.Product.Id!.Value));

            foreach (var kvp in availableStockLevelsByProduct)
            {
                var productId = kvp.Key;
                var stockLevels = kvp.Value;

                if (!processedProductIds.Contains(productId) && stockLevels.Count > 0)
                {
                    // The product comes from the first stock level since no BOM or packaging line
                    // supplies it.
                    var product = stockLevels.First().Product;
                    // Optional entries carry IsRequired false and Quantity 0, with Stock equal to
                    // total availability; levels of 5 and 3 give Stock 8.
                    var replenishment = new ProductionReplenishmentModel
                    {
                        IsRequired = false,
                        Product = product,
                        Quantity = 0,
                        Stock = stockLevels.Sum(sl => sl.Available)
                    };

                    foreach (var stockLevel in stockLevels)
                    {
                        replenishment.Lines.Add(new ProductionReplenishmentLineModel
                        {
                            Parent = replenishment,
                            StockLevel = stockLevel
                        });
                    }

                    replenishments.Add(replenishment);
                }
            }
        }

        return replenishments;
    }
}
