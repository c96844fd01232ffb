using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Egg sizes, searchable by code and name, ordered by code.
    /// </summary>
    public class DBEggSizeRepository : DBBaseEntityRepository<EggSize>, IEggSizeRepository
    {
        public DBEggSizeRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id, c => c.Code, c => c.Name];
            DefaultOrder = [new OrderCriterion<EggSize>(c => c.Code, SortDirection.Ascending)];
        }
    }
}
