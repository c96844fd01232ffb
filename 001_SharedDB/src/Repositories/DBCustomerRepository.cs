/*
 * Sets the customer repository's search fields and its default order by code. It also adds two
 * lookups that each return one row, by code and by VAT number, both built on the base Query with
 * optional includes.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Customers, searchable by code, name and VAT number, ordered by code.
    /// </summary>
    public class DBCustomerRepository : DBBaseEntityRepository<Customer>, ICustomerRepository
    {
        public DBCustomerRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id, c => c.Code, c => c.Name, c => c.VatNumber];
            DefaultOrder = [new OrderCriterion<Customer>(c => c.Code, SortDirection.Ascending)];
        }

        /// <summary>
        /// Returns null when no customer has this code. The equality check runs in the database, so
        /// case handling follows its collation.
        /// </summary>
        public async Task<Customer?> FindByCodeAsync(string code, string[]? includes = null)
        {
            return await Query(includes).FirstOrDefaultAsync(c => c.Code == code);
        }

        /// <summary>
        /// Works like FindByCodeAsync but matches VatNumber; a null result means no customer has
        /// that number.
        /// </summary>
        public async Task<Customer?> FindByVatNumberAsync(string vatNumber, string[]? includes = null)
        {
            return await Query(includes).FirstOrDefaultAsync(c => c.VatNumber == vatNumber);
        }
    }
}
