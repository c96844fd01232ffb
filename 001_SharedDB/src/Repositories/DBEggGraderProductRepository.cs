/*
 * Sets up the generic repository for egg grader products and adds one query that lists the
 * products of a single egg grader.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Products as an egg grader knows them, searchable by code and name, ordered by code.
    /// </summary>
    public class DBEggGraderProductRepository : DBBaseEntityRepository<EggGraderProduct>, IEggGraderProductRepository
    {
        public DBEggGraderProductRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id, c => c.Code, c => c.Name];
            DefaultOrder = [new OrderCriterion<EggGraderProduct>(c => c.Code, SortDirection.Ascending)];
        }

        public async Task<List<EggGraderProduct>> GetByEggGraderIdAsync(Guid eggGraderId, string[]? includes = null)
        {
            // Narrows the base Query(includes) to one grader's rows, so any requested navigations
            // load with them; an unmatched id gives an empty list rather than null.
            return await Query(includes).Where(c => c.EggGraderId == eggGraderId).ToListAsync();
        }
    }
}
