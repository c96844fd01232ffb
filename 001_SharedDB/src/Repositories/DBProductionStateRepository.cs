using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Production states, searchable by code and name, ordered by code.
    /// </summary>
    public class DBProductionStateRepository : DBBaseEntityRepository<ProductionState>, IProductionStateRepository
    {
        public DBProductionStateRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id, c => c.Code, c => c.Name];
            DefaultOrder = [new OrderCriterion<ProductionState>(c => c.Code, SortDirection.Ascending)];
        }
    }
}
