/*
 * Holds product mappings for each egg grader, with Id as the only search field, and returns all
 * mappings of one grader.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Products mapped to the products an egg grader knows.
    /// </summary>
    public class DBEggGraderProductMappingRepository : DBBaseEntityRepository<EggGraderProductMapping>, IEggGraderProductMappingRepository
    {
        public DBEggGraderProductMappingRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id];
        }

        /// <summary>
        /// Filters on EggGraderId only; a grader with no mappings, or an unknown id, yields an
        /// empty list rather than null.
        /// </summary>
        public async Task<List<EggGraderProductMapping>> GetByEggGraderIdAsync(Guid eggGraderId, string[]? includes = null)
        {
            return await Query(includes).Where(c => c.EggGraderId == eggGraderId).ToListAsync();
        }
    }
}
