/*
 * Lists product-to-egg-size mappings in two ways: for one product, or through an optional filter.
 * Id is the only search field, and both paths start from the base Query with the caller's
 * includes.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Egg sizes mapped to products, listed per product or narrowed by product and egg size.
    /// </summary>
    public class DBProductEggSizeMappingRepository : DBBaseEntityRepository<ProductEggSizeMapping>, IProductEggSizeMappingRepository
    {
        public DBProductEggSizeMappingRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id];
        }

        public async Task<List<ProductEggSizeMapping>> GetByProductIdAsync(Guid productId, string[]? includes = null)
        {
            return await Query(includes).Where(m => m.ProductId == productId).ToListAsync();
        }

        /// <summary>
        /// A null filter, or a filter with neither id set, returns every mapping. When both ids are
        /// set the conditions combine with AND, so only mappings of that product with that size
        /// remain. The result passes through ApplyOrderCriteria before loading.
        /// </summary>
        public async Task<List<ProductEggSizeMapping>> GetAllAsync(ProductEggSizeMappingFilter? filter, string[]? includes = null, bool includeDeleted = false)
        {
            var query = Query(includes, includeDeleted);
            if (filter?.ProductId != null) query = query.Where(m => m.ProductId == filter.ProductId);
            if (filter?.EggSizeId != null) query = query.Where(m => m.EggSizeId == filter.EggSizeId);
            return await ApplyOrderCriteria(query, null).ToListAsync();
        }
    }
}
