/*
 * Declares stock queries: raw and aggregated stock levels, the handling units in one location, a
 * product's movement history and balance, and current stock for a list of products, either as a
 * single figure or split by packaging.
 */
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Data.Models;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBInventoryService.
	/// </summary>
	public interface IInventoryService
	{
		Task<List<RawStockLevel>> GetRawStockLevelsAsync(InventoryFilter? filter = null);
		Task<List<StockLevel>> GetStockLevelsAsync(InventoryFilter? filter = null);
		Task<List<HandlingUnit>> GetHandlingUnitsInLocationAsync(Guid locationId, Guid? productTypeId = null, string[]? includes = null);
		Task<List<StockMovement>> GetStockHistoryAsync(Guid productId, InventoryFilter? filter = null);
		Task<StockBalance> GetStockBalanceAsync(Guid productId);
		Task<Dictionary<Guid, double>> GetCurrentStockForProductsAsync(List<Guid> productIds);
		/// <summary>
		/// The key pairs a product id with a nullable packaging id, so one product can appear both
		/// with a packaging and without one.
		/// </summary>
		Task<Dictionary<(Guid ProductId, Guid? PackagingId), double>> GetCurrentStockForProductsAndPackagingsAsync(List<Guid> productIds);
	}
}
