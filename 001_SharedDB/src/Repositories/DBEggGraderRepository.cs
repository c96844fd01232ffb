/*
 * Repository for EggGrader rows with search on Name, a default order by Name and an exact lookup
 * by code.
 */
using Shared.DB.Interfaces;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using System.Linq.Expressions;
using Shared.Data.Common;
using Microsoft.EntityFrameworkCore;

namespace Shared.DB.Repositories
{
    public class DBEggGraderRepository : DBBaseEntityRepository<EggGrader>, IEggGraderRepository
    {
        public DBEggGraderRepository(AppDbContext dbContext) : base(dbContext)
        {
            // SearchFields and DefaultOrder are assigned here as inherited members rather than
            // overridden in this class.
            SearchFields = new Expression<Func<EggGrader, object>>[]
            {
                c => c.Name
            };

            // Default ordering is Name ascending, so graders named B, A, C come back as A, B, C.
            DefaultOrder = new List<OrderCriterion<EggGrader>> { new(c => c.Name, SortDirection.Ascending) };
        }

        public async Task<EggGrader> FindByCodeAsync(string code, string[]? includes = null)
        {
            IQueryable<EggGrader> query = _dbSet.AsNoTracking().AsQueryable();

            query = query.Where(entity => entity.Code == code);

            if (includes != null)
            {
                foreach (var includeProperty in includes)
                {
                    query = query.Include(includeProperty);
                }
            }

            // Null when no grader has this exact code; the returned row is untracked.
            return await query.FirstOrDefaultAsync();
        }
    }
}
