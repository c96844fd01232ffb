/*
 * Registers product suppliers with the base repository, with Id and GTIN as the search fields and
 * no default order set; it adds no queries.
 */
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Suppliers of a product and their GTIN.
    /// </summary>
    public class DBProductSupplierRepository : DBBaseEntityRepository<ProductSupplier>, IProductSupplierRepository
    {
        public DBProductSupplierRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id, c => c.GTIN];
        }
    }
}
