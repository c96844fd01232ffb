/*
 * Links laying houses to egg graders, with Id as the only search field, and lists every link for
 * one grader.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Laying houses that feed an egg grader.
    /// </summary>
    public class DBEggGraderLayingHouseRepository : DBBaseEntityRepository<EggGraderLayingHouse>, IEggGraderLayingHouseRepository
    {
        public DBEggGraderLayingHouseRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id];
        }

        /// <summary>
        /// Matches on EggGraderId only and applies no ordering; a grader with no links yields an
        /// empty list.
        /// </summary>
        public async Task<List<EggGraderLayingHouse>> GetByEggGraderIdAsync(Guid eggGraderId, string[]? includes = null)
        {
            return await Query(includes).Where(c => c.EggGraderId == eggGraderId).ToListAsync();
        }
    }
}
