/*
 * Repository for ProductHandlingUnitTypeMapping rows, with no searchable properties, that lists
 * mappings narrowed by ProductId, HandlingUnitTypeId and UOMId. GetAllAsync builds an untracked
 * query, passes it through ApplyFilters, adds requested includes and can bypass global query
 * filters.
 */
using Shared.DB.Interfaces;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

namespace Shared.DB.Repositories
{
    public class DBProductHandlingUnitTypeMappingRepository : DBBaseEntityRepository<ProductHandlingUnitTypeMapping>, IProductHandlingUnitTypeMappingRepository
    {
        protected sealed override Expression<Func<ProductHandlingUnitTypeMapping, object>>[] SearchFields { get; init; }

        public DBProductHandlingUnitTypeMappingRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = Array.Empty<Expression<Func<ProductHandlingUnitTypeMapping, object>>>();
        }

        /// <summary>
        /// Each set id adds a Where, so criteria combine with AND; a filter with no ids set returns
        /// the query unchanged. Example: ProductId and UOMId set gives only that product's mappings
        /// with that UOMId, across all handling unit types.
        /// </summary>
        private IQueryable<ProductHandlingUnitTypeMapping> ApplyFilters(IQueryable<ProductHandlingUnitTypeMapping> query, ProductHandlingUnitTypeMappingFilter filter)
        {
            if (filter == null) return query;

            if (filter.ProductId.HasValue)
            {
                query = query.Where(p => p.ProductId == filter.ProductId);
            }

            if (filter.HandlingUnitTypeId.HasValue)
            {
                query = query.Where(p => p.HandlingUnitTypeId == filter.HandlingUnitTypeId);
            }

            if (filter.UOMId.HasValue)
            {
                query = query.Where(p => p.UOMId == filter.UOMId);
            }

            return query;
        }

        public async Task<List<ProductHandlingUnitTypeMapping>> GetAllAsync(ProductHandlingUnitTypeMappingFilter filter = null, string[]? includes = null, bool includeDeleted = false)
        {
            IQueryable<ProductHandlingUnitTypeMapping> query = _dbSet.AsNoTracking().AsQueryable();

            if (filter != null)
            {
                query = ApplyFilters(query, filter);
            }

            if (includes != null)
            {
                foreach (var includeProperty in includes)
                {
                    query = query.Include(includeProperty);
                }
            }

            // IgnoreQueryFilters removes all global query filters configured for this entity, not
            // just one hiding deleted rows; it applies to the whole query even though it comes
            // after Include.
            if (includeDeleted)
            {
                query = query.IgnoreQueryFilters();
            }

            // No match gives an empty list.
            return await query.ToListAsync<ProductHandlingUnitTypeMapping>();
        }
    }
}
