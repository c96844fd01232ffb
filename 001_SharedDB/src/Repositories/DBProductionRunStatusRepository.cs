using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Production run statuses, searchable by code and name, ordered by code.
    /// </summary>
    public class DBProductionRunStatusRepository : DBBaseEntityRepository<ProductionRunStatus>, IProductionRunStatusRepository
    {
        public DBProductionRunStatusRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id, c => c.Code, c => c.Name];
            DefaultOrder = [new OrderCriterion<ProductionRunStatus>(c => c.Code, SortDirection.Ascending)];
        }
    }
}
