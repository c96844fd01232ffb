using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Product types, searchable by code and name, ordered by code.
    /// </summary>
    public class DBProductTypeRepository : DBBaseEntityRepository<ProductType>, IProductTypeRepository
    {
        public DBProductTypeRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id, c => c.Code, c => c.Name];
            DefaultOrder = [new OrderCriterion<ProductType>(c => c.Code, SortDirection.Ascending)];
        }
    }
}
