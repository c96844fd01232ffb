using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DB.Interfaces;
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
