/*
 * Repository for EggGraderProductionSystemMapping rows that offers no text search and fetches
 * every mapping belonging to one egg grader.
 */
using Shared.DB.Interfaces;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

namespace Shared.DB.Repositories
{
    public class DBEggGraderProductionSystemMappingRepository : DBBaseEntityRepository<EggGraderProductionSystemMapping>, IEggGraderProductionSystemMappingRepository
    {
        protected sealed override Expression<Func<EggGraderProductionSystemMapping, object>>[] SearchFields { get; init; }

        public DBEggGraderProductionSystemMappingRepository(AppDbContext dbContext) : base(dbContext)
        {
            // An empty array gives this entity no searchable properties.
            SearchFields = Array.Empty<Expression<Func<EggGraderProductionSystemMapping, object>>>();
        }

        public async Task<List<EggGraderProductionSystemMapping>> GetByEggGraderIdAsync(Guid eggGraderId, string[]? includes = null)
        {
            // Rows come back untracked, so they are read-only snapshots unless reattached to the
            // context.
            IQueryable<EggGraderProductionSystemMapping> query = _dbSet.AsNoTracking().AsQueryable();

            if (includes != null)
            {
                foreach (var includeProperty in includes)
                {
                    // Each entry is a navigation path string passed to EF Core Include; an unknown
                    // name fails when the query runs.
                    query = query.Include(includeProperty);
                }
            }

            // An egg grader with no mappings yields an empty list, not null.
            return await query.Where(d => d.EggGraderId == eggGraderId).ToListAsync();
        }
    }
}
