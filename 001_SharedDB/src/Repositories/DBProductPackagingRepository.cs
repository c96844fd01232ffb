/*
 * Sets the search fields and default order for product packagings in the base repository. The
 * class adds no queries of its own, so every read goes through the inherited members.
 */
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Packagings of a product, searchable by name and GTIN.
    /// </summary>
    public class DBProductPackagingRepository : DBBaseEntityRepository<ProductPackaging>, IProductPackagingRepository
    {
        public DBProductPackagingRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id, c => c.Name, c => c.GTIN];
            DefaultOrder = [new OrderCriterion<ProductPackaging>(c => c.Name, SortDirection.Ascending)];
        }
    }
}
