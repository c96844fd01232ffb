/*
 * Serves bills of materials through the shared base repository, with search over Id and Name, a
 * default order by Name, and a per-product list.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Bills of materials, searchable by name, ordered by name; listed per product.
    /// </summary>
    public class DBBOMRepository : DBBaseEntityRepository<BOM>, IBOMRepository
    {
        public DBBOMRepository(AppDbContext dbContext) : base(dbContext)
        {
            // Text that does not parse as a Guid skips Id and is matched against Name alone by
            // LIKE.
            SearchFields = [c => c.Id, c => c.Name];
            DefaultOrder = [new OrderCriterion<BOM>(c => c.Name, SortDirection.Ascending)];
        }

        public async Task<List<BOM>> GetByProductIdAsync(Guid productId, string[]? includes = null)
        {
            return await Query(includes).Where(c => c.ProductId == productId).ToListAsync();
        }
    }
}
