/*
 * Client-side inventory queries that pass each call's arguments unchanged to the matching
 * Inventory_ method on the API client's Hub and return the awaited result without further
 * processing.
 */
using Shared.Data.Filters;
using Shared.Data.Models;
using Shared.Client.Interfaces;
using Shared.Data.Entities;
namespace Shared.Client.Services;

public class InventoryService : Shared.Interfaces.IInventoryService
{
    /// <summary>
    /// Injected connection whose Hub property serves every method here; the class keeps no other
    /// state.
    /// </summary>
    private readonly IApiClient _apiClient;

    public InventoryService(IApiClient apiClient)
    {
        _apiClient = apiClient;
    }

    /// <summary>
    /// A null filter is passed to the hub as null rather than replaced by a default filter.
    /// </summary>
    public async Task<List<RawStockLevel>> GetRawStockLevelsAsync(InventoryFilter filter = null)
    {
        return await _apiClient.Hub.Inventory_GetRawStockLevelsAsync(filter);
    }

    public async Task<List<StockLevel>> GetStockLevelsAsync(InventoryFilter filter = null)
    {
        return await _apiClient.Hub.Inventory_GetStockLevelsAsync(filter);
    }

    /// <summary>
    /// productTypeId and includes are optional and forwarded as given, null included.
    /// </summary>
    public async Task<List<HandlingUnit>> GetHandlingUnitsInLocationAsync(Guid locationId, Guid? productTypeId = null, string[] includes = null)
    {
        return await _apiClient.Hub.Inventory_GetHandlingUnitsInLocationAsync(locationId, productTypeId, includes);
    }

    public async Task<List<StockMovement>> GetStockHistoryAsync(Guid productId, InventoryFilter filter = null)
    {
        return await _apiClient.Hub.Inventory_GetStockHistoryAsync(productId, filter);
    }

    public async Task<StockBalance> GetStockBalanceAsync(Guid productId)
    {
        return await _apiClient.Hub.Inventory_GetStockBalanceAsync(productId);
    }

    public async Task<Dictionary<Guid, double>> GetCurrentStockForProductsAsync(List<Guid> productIds)
    {
        return await _apiClient.Hub.Inventory_GetCurrentStockForProductsAsync(productIds);
    }

    /// <summary>
    /// Each key pairs a product with a packaging id that may be null, so one product can appear
    /// under several keys.
    /// </summary>
    public async Task<Dictionary<(Guid ProductId, Guid? PackagingId), double>> GetCurrentStockForProductsAndPackagingsAsync(List<Guid> productIds)
    {
        return await _apiClient.Hub.Inventory_GetCurrentStockForProductsAndPackagingsAsync(productIds);
    }
}
