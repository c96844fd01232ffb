/*
 * Repository for PackSpec rows searched by Code and Name, ordered by Code by default, with an
 * exact lookup by code.
 */
using Shared.DB.Interfaces;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using System.Linq.Expressions;
using Shared.Data.Common;
using Microsoft.EntityFrameworkCore;

namespace Shared.DB.Repositories
{
    public class DBPackSpecRepository : DBBaseEntityRepository<PackSpec>, IPackSpecRepository
    {
        public DBPackSpecRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = new Expression<Func<PackSpec, object>>[]
            {
                ps => ps.Code,
                ps => ps.Name
            };

            // Default order is Code ascending with no secondary key.
            DefaultOrder = new List<OrderCriterion<PackSpec>>() { new OrderCriterion<PackSpec>(c => c.Code, SortDirection.Ascending) };
        }

        public async Task<PackSpec> FindByCodeAsync(string code, string[]? includes = null)
        {
            IQueryable<PackSpec> query = _dbSet.AsNoTracking().AsQueryable();

            query = query.Where(lot => lot.Code == code);

            if (includes != null)
            {
                foreach (var includeProperty in includes)
                {
                    query = query.Include(includeProperty);
                }
            }

            // Returns null when no pack spec has this exact code; requested includes load with the
            // match and the entity is untracked.
            return await query.FirstOrDefaultAsync();
        }
    }
}
