/*
 * Sets Id-only search for production run products, and lists the products of one run.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Products of a production run.
    /// </summary>
    public class DBProductionRunProductRepository : DBBaseEntityRepository<ProductionRunProduct>, IProductionRunProductRepository
    {
        public DBProductionRunProductRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id];
        }

        /// <summary>
        /// Filters on ProductionRunId only and applies no ordering; a run with no products, or an
        /// unknown run, yields an empty list.
        /// </summary>
        public async Task<List<ProductionRunProduct>> GetByProductionRunIdAsync(Guid productionRunId, string[]? includes = null)
        {
            return await Query(includes).Where(c => c.ProductionRunId == productionRunId).ToListAsync();
        }
    }
}
