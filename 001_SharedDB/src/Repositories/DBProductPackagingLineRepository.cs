/*
 * Registers product packaging lines with the base repository, with Id as the only search field and
 * no default order set.
 */
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Lines of a product packaging.
    /// </summary>
    public class DBProductPackagingLineRepository : DBBaseEntityRepository<ProductPackagingLine>, IProductPackagingLineRepository
    {
        public DBProductPackagingLineRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id];
        }
    }
}
