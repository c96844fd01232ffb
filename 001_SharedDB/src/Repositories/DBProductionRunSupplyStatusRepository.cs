using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Production run supply statuses, searchable by code and name, ordered by code.
    /// </summary>
    public class DBProductionRunSupplyStatusRepository : DBBaseEntityRepository<ProductionRunSupplyStatus>, IProductionRunSupplyStatusRepository
    {
        public DBProductionRunSupplyStatusRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id, c => c.Code, c => c.Name];
            DefaultOrder = [new OrderCriterion<ProductionRunSupplyStatus>(c => c.Code, SortDirection.Ascending)];
        }
    }
}
