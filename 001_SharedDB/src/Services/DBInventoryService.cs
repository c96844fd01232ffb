/*
 * Answers inventory read queries by forwarding every argument unchanged to the inventory
 * repository and returning its result. Stock levels, balances, movements and per-product totals
 * are therefore all computed in the repository. Unlike most services here, it has no base entity
 * service and no add or update path.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Data.Models;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBInventoryService : IInventoryService
    {
        private readonly IInventoryRepository _inventoryRepository;

        public DBInventoryService(
            IInventoryRepository inventoryRepository,
            IEntityEventStore entityEventStore
        )
        {
            _inventoryRepository = inventoryRepository;
        }

        /// <summary>
        /// Takes the same optional InventoryFilter as GetStockLevelsAsync but returns RawStockLevel
        /// items.
        /// </summary>
        public async Task<List<RawStockLevel>> GetRawStockLevelsAsync(InventoryFilter? filter = null)
        {
            return await _inventoryRepository.GetRawStockLevelsAsync(filter);
        }

        public async Task<List<StockLevel>> GetStockLevelsAsync(InventoryFilter? filter = null)
        {
            return await _inventoryRepository.GetStockLevelsAsync(filter);
        }

        /// <summary>
        /// A null productTypeId is passed on as null; includes names related data for each returned
        /// handling unit.
        /// </summary>
        public async Task<List<HandlingUnit>> GetHandlingUnitsInLocationAsync(Guid locationId, Guid? productTypeId = null, string[]? includes = null)
        {
            return await _inventoryRepository.GetHandlingUnitsInLocationAsync(locationId, productTypeId, includes);
        }

        /// <summary>
        /// Takes one product id, plus an optional filter for the movements returned.
        /// </summary>
        public async Task<List<StockMovement>> GetStockHistoryAsync(Guid productId, InventoryFilter? filter = null)
        {
            return await _inventoryRepository.GetStockHistoryAsync(productId, filter);
        }

        public async Task<StockBalance> GetStockBalanceAsync(Guid productId)
        {
            return await _inventoryRepository.GetStockBalanceAsync(productId);
        }

        /// <summary>
        /// The result is keyed by product id; productIds goes to the repository as given.
        /// </summary>
        public async Task<Dictionary<Guid, double>> GetCurrentStockForProductsAsync(List<Guid> productIds)
        {
            return await _inventoryRepository.GetCurrentStockForProductsAsync(productIds);
        }

        /// <summary>
        /// The key pairs a product id with a nullable packaging id, so one product can appear under
        /// null and under each packaging id.
        /// </summary>
        public async Task<Dictionary<(Guid ProductId, Guid? PackagingId), double>> GetCurrentStockForProductsAndPackagingsAsync(List<Guid> productIds)
        {
            return await _inventoryRepository.GetCurrentStockForProductsAndPackagingsAsync(productIds);
        }
    }
}
