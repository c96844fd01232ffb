using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBProductService : DBBaseEntityService<Product>, IProductService
    {
        private readonly IProductRepository _productRepository;

        public DBProductService(
            AppDbContext dbContext,
            IProductRepository productRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, productRepository, entityEventStore)
        {
            _productRepository = productRepository;
        }

        public async Task<Product?> FindByReferenceAsync(string reference, string[]? includes = null)
        {
            return await _productRepository.FindByReferenceAsync(reference, includes);
        }

        public async Task<List<Product>> GetAllAsync(ProductFilter? filter = null, string[]? includes = null, bool includeDeleted = false)
        {
            return await _productRepository.GetAllAsync(filter, includes, includeDeleted);
        }

        /// <summary>
        /// The same page clamping as the base GetPaginatedAsync, with the filter applied to both
        /// the count and the page.
        /// </summary>
        public async Task<PaginatedResult<Product>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, ProductFilter? filter = null, string[]? includes = null)
        {
            var totalItemCount = await _productRepository.GetCountAsync(search, filter);
            var totalPages = Math.Max((int)Math.Ceiling((double)totalItemCount / pageSize), 1);
            if (pageNumber == -1) pageNumber = totalPages;
            pageNumber = Math.Clamp(pageNumber, 1, totalPages);

            return new PaginatedResult<Product>
            {
                Items = await _productRepository.GetPaginatedAsync(pageNumber, pageSize, search, filter, includes),
                TotalPages = totalPages,
                CurrentPage = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItemCount
            };
        }
    }
}
