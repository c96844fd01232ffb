/*
 * Sets search and ordering by code for employees, and adds a lookup of one employee by exact code.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Employees, searchable by code and name, ordered by code.
    /// </summary>
    public class DBEmployeeRepository : DBBaseEntityRepository<Employee>, IEmployeeRepository
    {
        public DBEmployeeRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id, c => c.Code, c => c.Name];
            DefaultOrder = [new OrderCriterion<Employee>(c => c.Code, SortDirection.Ascending)];
        }

        /// <summary>
        /// Returns null when no employee has the code; the comparison runs in the database, so case
        /// handling follows its collation.
        /// </summary>
        public async Task<Employee?> FindByCodeAsync(string code, string[]? includes = null)
        {
            return await Query(includes).FirstOrDefaultAsync(c => c.Code == code);
        }
    }
}
