/*
 * Repository for PackSpecMaterial rows, with no searchable properties, that fetches every material
 * of one pack spec level.
 */
using Shared.DB.Interfaces;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

namespace Shared.DB.Repositories
{
    public class DBPackSpecMaterialRepository : DBBaseEntityRepository<PackSpecMaterial>, IPackSpecMaterialRepository
    {
        public DBPackSpecMaterialRepository(AppDbContext dbContext) : base(dbContext)
        {
            // SearchFields is assigned rather than overridden here, and the empty array leaves
            // nothing to search.
            SearchFields = Array.Empty<Expression<Func<PackSpecMaterial, object>>>();
        }

        public async Task<List<PackSpecMaterial>> GetByPackSpecLevelIdAsync(Guid packSpecLevelId, string[]? includes = null)
        {
            IQueryable<PackSpecMaterial> query = _dbSet.AsNoTracking().AsQueryable();

            if (includes != null)
            {
                foreach (var includeProperty in includes)
                {
                    query = query.Include(includeProperty);
                }
            }

            // Includes are applied before the filter; the result is untracked and empty when the
            // level has no materials.
            return await query.Where(d => d.PackSpecLevelId == packSpecLevelId).ToListAsync();
        }
    }
}
