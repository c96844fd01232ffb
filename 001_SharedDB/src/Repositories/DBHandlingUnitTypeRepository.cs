/*
 * Repository for HandlingUnitType rows searched by Code and Name and ordered by Code ascending by
 * default.
 */
using Shared.DB.Interfaces;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using System.Linq.Expressions;
using Shared.Data.Common;

namespace Shared.DB.Repositories
{
    public class DBHandlingUnitTypeRepository : DBBaseEntityRepository<HandlingUnitType>, IHandlingUnitTypeRepository
    {
        protected sealed override Expression<Func<HandlingUnitType, object>>[] SearchFields { get; init; }

        public DBHandlingUnitTypeRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = new Expression<Func<HandlingUnitType, object>>[]
            {
                c => c.Code,
                c => c.Name,
            };

            // Sorting is by Code alone; two types sharing a Code get no tie-break here.
            DefaultOrder = new List<OrderCriterion<HandlingUnitType>> { new(c => c.Code, SortDirection.Ascending) };
        }
    }
}
