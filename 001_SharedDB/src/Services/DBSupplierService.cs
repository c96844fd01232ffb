/*
 * Saves suppliers together with their laying houses and product types, and reads suppliers by code
 * or by page. Add and update share one path: both child lists are taken off, the supplier is
 * saved, and then each list that was sent is synced against the rows stored for that supplier,
 * laying houses first. The paged read counts and fetches through the supplier repository with the
 * same search and filter.
 */
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DB.Interfaces;
using Shared.DB.Repositories;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBSupplierService : DBBaseEntityService<Supplier>, ISupplierService
    {
        private readonly ISupplierRepository _supplierRepository;

        public DBSupplierService(
            AppDbContext dbContext,
            ISupplierRepository supplierRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, supplierRepository, entityEventStore)
        {
            _supplierRepository = supplierRepository;
        }

        public override Task<Supplier?> AddAsync(Supplier supplier) => SaveWithChildrenAsync(supplier, base.AddAsync);

        public override Task<Supplier?> UpdateAsync(Supplier supplier) => SaveWithChildrenAsync(supplier, base.UpdateAsync);

        /// <summary>
        /// The laying houses and product types travel on the supplier (SupplierDetailVM); they are
        /// stored after it, as DBCustomerService stores a customer's shipping addresses, the ones
        /// no longer listed going. A list sent as null keeps its stored rows.
        /// </summary>
        private async Task<Supplier?> SaveWithChildrenAsync(Supplier supplier, Func<Supplier, Task<Supplier?>> save)
        {
            var layingHouses = supplier.SupplierLayingHouses;
            var productTypes = supplier.SupplierProductTypes;
            supplier.SupplierLayingHouses = null;
            // Both lists are cleared before the save, so the base save receives the supplier
            // alone.
            supplier.SupplierProductTypes = null;
            var saved = await save(supplier);
            // This check does not look at the lists, because each list is tested on its own below.
            if (saved?.Id == null) return saved;

            // A new repository is built on the shared context for each save. The two syncs are
            // awaited one after the other, because a single DbContext must not run two operations
            // at once.
            if (layingHouses != null)
                await SyncChildrenAsync(new DBBaseEntityRepository<SupplierLayingHouse>(_dbContext), _dbContext.SupplierLayingHouses.Where(h => h.SupplierId == saved.Id), layingHouses, h =>
                {
                    h.SupplierId = saved.Id;
                    h.Supplier = null;
                });
            if (productTypes != null)
                await SyncChildrenAsync(new DBBaseEntityRepository<SupplierProductType>(_dbContext), _dbContext.SupplierProductTypes.Where(t => t.SupplierId == saved.Id), productTypes, t =>
                {
                    t.SupplierId = saved.Id;
                    t.Supplier = null;
                    // Only the navigation objects are cleared. ProductTypeId is not copied from
                    // ProductType, so each item must already carry it.
                    t.ProductType = null;
                });
            // The lists are put back exactly as sent, so a list sent as null comes back null even
            // though its stored rows remain.
            saved.SupplierLayingHouses = layingHouses;
            saved.SupplierProductTypes = productTypes;
            return saved;
        }

        public async Task<Supplier?> FindByCodeAsync(string code, string[]? includes = null)
        {
            return await _supplierRepository.FindByCodeAsync(code, includes);
        }

        /// <summary>
        /// The same page clamping as the base GetPaginatedAsync, with the filter applied to both
        /// the count and the page.
        /// </summary>
        public async Task<PaginatedResult<Supplier>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, SupplierFilter? filter = null, string[]? includes = null)
        {
            var totalItemCount = await _supplierRepository.GetCountAsync(search, filter);
            // 20 items at size 20 give exactly 1 page, so any requested page, including -1,
            // becomes 1.
            var totalPages = Math.Max((int)Math.Ceiling((double)totalItemCount / pageSize), 1);
            if (pageNumber == -1) pageNumber = totalPages;
            pageNumber = Math.Clamp(pageNumber, 1, totalPages);

            return new PaginatedResult<Supplier>
            {
                Items = await _supplierRepository.GetPaginatedAsync(pageNumber, pageSize, search, filter, includes),
                TotalPages = totalPages,
                CurrentPage = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItemCount
            };
        }
    }
}
