using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Egg production systems, searchable by code and name, ordered by code.
    /// </summary>
    public class DBEggProductionSystemRepository : DBBaseEntityRepository<EggProductionSystem>, IEggProductionSystemRepository
    {
        public DBEggProductionSystemRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id, c => c.Code, c => c.Name];
            DefaultOrder = [new OrderCriterion<EggProductionSystem>(c => c.Code, SortDirection.Ascending)];
        }
    }
}
