using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Egg defects, searchable by code and name, ordered by code.
    /// </summary>
    public class DBEggDefectRepository : DBBaseEntityRepository<EggDefect>, IEggDefectRepository
    {
        public DBEggDefectRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id, c => c.Code, c => c.Name];
            DefaultOrder = [new OrderCriterion<EggDefect>(c => c.Code, SortDirection.Ascending)];
        }
    }
}
