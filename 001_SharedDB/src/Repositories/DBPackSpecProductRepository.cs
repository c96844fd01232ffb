/*
 * Repository for PackSpecProduct link rows, readable from either side: all links for one product
 * or all links for one pack spec. Both lookups build the same untracked query with optional
 * includes and differ only in the key they match.
 */
using Shared.DB.Interfaces;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

namespace Shared.DB.Repositories
{
    public class DBPackSpecProductRepository : DBBaseEntityRepository<PackSpecProduct>, IPackSpecProductRepository
    {
        public DBPackSpecProductRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = Array.Empty<Expression<Func<PackSpecProduct, object>>>();
        }

        /// <summary>
        /// Returns every link for the product, or an empty list when there is none.
        /// </summary>
        public async Task<List<PackSpecProduct>> GetByProductIdAsync(Guid productId, string[]? includes = null)
        {
            IQueryable<PackSpecProduct> query = _dbSet.AsNoTracking().AsQueryable();

            if (includes != null)
            {
                foreach (var includeProperty in includes)
                {
                    query = query.Include(includeProperty);
                }
            }

            return await query.Where(d => d.ProductId == productId).ToListAsync();
        }

        /// <summary>
        /// Mirror of GetByProductIdAsync keyed on PackSpecId; a pack spec with no products yields
        /// an empty list.
        /// </summary>
        public async Task<List<PackSpecProduct>> GetByPackSpecIdAsync(Guid packSpecId, string[]? includes = null)
        {
            IQueryable<PackSpecProduct> query = _dbSet.AsNoTracking().AsQueryable();

            if (includes != null)
            {
                foreach (var includeProperty in includes)
                {
                    query = query.Include(includeProperty);
                }
            }

            return await query.Where(d => d.PackSpecId == packSpecId).ToListAsync();
        }
    }
}
