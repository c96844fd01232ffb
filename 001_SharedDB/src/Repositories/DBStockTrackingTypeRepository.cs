using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Stock tracking types, searchable by code and name, ordered by code.
    /// </summary>
    public class DBStockTrackingTypeRepository : DBBaseEntityRepository<StockTrackingType>, IStockTrackingTypeRepository
    {
        public DBStockTrackingTypeRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id, c => c.Code, c => c.Name];
            DefaultOrder = [new OrderCriterion<StockTrackingType>(c => c.Code, SortDirection.Ascending)];
        }
    }
}
