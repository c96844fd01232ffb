using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Location types, searchable by code and name, ordered by code.
    /// </summary>
    public class DBLocationTypeRepository : DBBaseEntityRepository<LocationType>, ILocationTypeRepository
    {
        public DBLocationTypeRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id, c => c.Code, c => c.Name];
            DefaultOrder = [new OrderCriterion<LocationType>(c => c.Code, SortDirection.Ascending)];
        }
    }
}
