/*
 * Reads products through a shared pipeline: the base Query with includes, then the ProductFilter
 * conditions, then text search, then ordering and paging. The count and the paged list apply the
 * same filter and search, so a total matches its pages. The lookup by reference skips the filter.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Products, searchable by reference, name and GTIN, ordered by reference; looked up by
    /// reference and narrowed by a ProductFilter.
    /// </summary>
    public class DBProductRepository : DBBaseEntityRepository<Product>, IProductRepository
    {
        public DBProductRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id, c => c.Reference, c => c.Name, c => c.GTIN];
            DefaultOrder = [new OrderCriterion<Product>(c => c.Reference, SortDirection.Ascending)];
        }

        /// <summary>
        /// This method is an instance method, not static, because the BOM check needs _dbContext.
        /// Each property that is set adds a Where, so the conditions combine with AND; a null
        /// filter returns the query unchanged.
        /// </summary>
        private IQueryable<Product> ApplyFilters(IQueryable<Product> query, ProductFilter? filter)
        {
            if (filter == null) return query;
            if (filter.ActivityStatusId != null) query = query.Where(p => p.ActivityStatusId == filter.ActivityStatusId);
            if (filter.CategoryId != null) query = query.Where(p => p.CategoryId == filter.CategoryId);
            if (filter.EggProductionSystemId != null) query = query.Where(p => p.EggProductionSystemId == filter.EggProductionSystemId);
            // Products with no ProductTypeId are dropped whenever this list is set, and an empty
            // list leaves no products.
            if (filter.ProductTypeIds != null) query = query.Where(p => p.ProductTypeId != null && filter.ProductTypeIds.Contains(p.ProductTypeId.Value));
            if (filter.UOMId != null) query = query.Where(p => p.UOMId == filter.UOMId);
            if (filter.ExcludedProductIds != null) query = query.Where(p => !filter.ExcludedProductIds.Contains(p.Id!.Value));
            if (filter.HasBOM != null)
            {
                // The BOM set is used inside the expression, so the check becomes a correlated
                // subquery. HasBOM true keeps products with at least one BOM row; false keeps
                // products with none.
                var boms = _dbContext.Set<BOM>();
                query = query.Where(p => boms.Any(b => b.ProductId == p.Id) == filter.HasBOM.Value);
            }
            return query;
        }

        public async Task<Product?> FindByReferenceAsync(string reference, string[]? includes = null)
        {
            return await Query(includes).FirstOrDefaultAsync(p => p.Reference == reference);
        }

        public async Task<List<Product>> GetAllAsync(ProductFilter? filter, string[]? includes = null, bool includeDeleted = false)
        {
            return await ApplyOrderCriteria(ApplyFilters(Query(includes, includeDeleted), filter), null).ToListAsync();
        }

        public async Task<int> GetCountAsync(string? search, ProductFilter? filter)
        {
            // Counting needs no ordering or includes, only the same filter and search as the paged
            // list.
            return await ApplySearch(ApplyFilters(Query(), filter), search).CountAsync();
        }

        public async Task<List<Product>> GetPaginatedAsync(int pageNumber, int pageSize, string? search, ProductFilter? filter, string[]? includes = null)
        {
            var query = ApplyOrderCriteria(ApplySearch(ApplyFilters(Query(includes), filter), search), null);
            // Page 1 skips nothing, and page 0 or below is clamped to the first page. With
            // pageSize 50, page 4 skips 150 rows and takes 50.
            return await query.Skip(Math.Max(pageNumber - 1, 0) * pageSize).Take(pageSize).ToListAsync();
        }
    }
}
