/*
 * Stock queries that, unlike the other repositories here, do not extend the base entity
 * repository. Levels and history accept an optional InventoryFilter.
 */
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Data.Models;

namespace Shared.DB.Interfaces
{
	public interface IInventoryRepository
	{
		Task<List<RawStockLevel>> GetRawStockLevelsAsync(InventoryFilter? filter = null);
		Task<List<StockLevel>> GetStockLevelsAsync(InventoryFilter? filter = null);
		Task<List<HandlingUnit>> GetHandlingUnitsInLocationAsync(Guid locationId, Guid? productTypeId = null, string[]? includes = null);
		Task<List<StockMovement>> GetStockHistoryAsync(Guid productId, InventoryFilter? filter = null);
		Task<StockBalance?> GetStockBalanceAsync(Guid productId);

		/// <summary>
		/// Keys pair a product id with a nullable packaging id, so stock with no packaging gets its
		/// own key for each product.
		/// </summary>
		Task<Dictionary<(Guid ProductId, Guid? ProductPackagingId), double>> GetCurrentStockForProductsAndPackagingsAsync(List<Guid> productIds);
		Task<Dictionary<Guid, double>> GetCurrentStockForProductsAsync(List<Guid> productIds);
	}
}
