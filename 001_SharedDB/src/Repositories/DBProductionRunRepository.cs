/*
 * Sets lot-code search and start-time ordering for production runs. Both unfinished-run queries
 * are built from one private filter, so they agree on what counts as unfinished.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Production runs, newest first. A run is unfinished while its status is neither finished nor
    /// canceled (the ProductionRunStatus seed codes).
    /// </summary>
    public class DBProductionRunRepository : DBBaseEntityRepository<ProductionRun>, IProductionRunRepository
    {
        public DBProductionRunRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id, c => c.LotCode];
            DefaultOrder = [new OrderCriterion<ProductionRun>(c => c.StartDateTime, SortDirection.Descending)];
        }

        /// <summary>
        /// A run with no status counts as unfinished. Codes are compared as exact strings, so any
        /// status code other than these two keeps the run in the set.
        /// </summary>
        private IQueryable<ProductionRun> Unfinished(string[]? includes)
        {
            return Query(includes).Where(r => r.ProductionRunStatus == null
                || (r.ProductionRunStatus.Code != "finished" && r.ProductionRunStatus.Code != "canceled"));
        }

        public async Task<ProductionRun?> FindUnfinishedByEggGraderIdAsync(Guid eggGraderId, string[]? includes = null)
        {
            // If a grader has several unfinished runs, the first one after ApplyOrderCriteria is
            // returned; null means the grader has none.
            return await ApplyOrderCriteria(Unfinished(includes).Where(r => r.EggGraderId == eggGraderId), null).FirstOrDefaultAsync();
        }

        public async Task<List<ProductionRun>> GetUnfinishedAsync(string[]? includes = null)
        {
            return await ApplyOrderCriteria(Unfinished(includes), null).ToListAsync();
        }
    }
}
