/*
 * Reads bill-of-materials lines through the shared base repository. Search covers Id alone, and
 * the default order is LineNumber ascending.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Lines of a bill of materials, in line order.
    /// </summary>
    public class DBBOMLineRepository : DBBaseEntityRepository<BOMLine>, IBOMLineRepository
    {
        public DBBOMLineRepository(AppDbContext dbContext) : base(dbContext)
        {
            // Id is a Guid, so a search finds a line only when the text is its exact Guid; any
            // other text matches nothing.
            SearchFields = [c => c.Id];
            DefaultOrder = [new OrderCriterion<BOMLine>(c => c.LineNumber, SortDirection.Ascending)];
        }

        public async Task<List<BOMLine>> GetByBOMIdAsync(Guid bOMId, string[]? includes = null)
        {
            return await Query(includes).Where(c => c.BOMId == bOMId).OrderBy(c => c.LineNumber).ToListAsync();
        }
    }
}
