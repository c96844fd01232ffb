/*
 * Sets level-number ordering for pack specification levels, and fetches the levels of one
 * specification.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Levels of a pack specification, in level order.
    /// </summary>
    public class DBPackSpecLevelRepository : DBBaseEntityRepository<PackSpecLevel>, IPackSpecLevelRepository
    {
        public DBPackSpecLevelRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id];
            DefaultOrder = [new OrderCriterion<PackSpecLevel>(c => c.LevelNumber, SortDirection.Ascending)];
        }

        /// <summary>
        /// Filters by PackSpecId and sorts by LevelNumber explicitly, so levels come back in
        /// ascending order. An unknown specification yields an empty list.
        /// </summary>
        public async Task<List<PackSpecLevel>> GetByPackSpecIdAsync(Guid packSpecId, string[]? includes = null)
        {
            return await Query(includes).Where(c => c.PackSpecId == packSpecId).OrderBy(c => c.LevelNumber).ToListAsync();
        }
    }
}
