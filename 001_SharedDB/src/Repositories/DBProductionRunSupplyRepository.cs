/*
 * Sets search by egg producer code and sort-order ordering for production run supplies, and lists
 * the supplies of one run.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Supplies of a production run, in sort order.
    /// </summary>
    public class DBProductionRunSupplyRepository : DBBaseEntityRepository<ProductionRunSupply>, IProductionRunSupplyRepository
    {
        public DBProductionRunSupplyRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id, c => c.EggProducerCode];
            DefaultOrder = [new OrderCriterion<ProductionRunSupply>(c => c.SortOrder, SortDirection.Ascending)];
        }

        /// <summary>
        /// Sorts by SortOrder explicitly, so supplies come back in their configured sequence. An
        /// unknown run yields an empty list rather than null.
        /// </summary>
        public async Task<List<ProductionRunSupply>> GetByProductionRunIdAsync(Guid productionRunId, string[]? includes = null)
        {
            return await Query(includes).Where(c => c.ProductionRunId == productionRunId).OrderBy(c => c.SortOrder).ToListAsync();
        }
    }
}
