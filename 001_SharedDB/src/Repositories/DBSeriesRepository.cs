/*
 * Reads Series rows for the series screens and services. The constructor sets the fields a text
 * search can match and the default sort, and FindByCodeAsync looks up one series by its exact
 * code.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Document series, searchable by code and name, ordered by code.
    /// </summary>
    public class DBSeriesRepository : DBBaseEntityRepository<Series>, ISeriesRepository
    {
        public DBSeriesRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id, c => c.Code, c => c.Name];
            DefaultOrder = [new OrderCriterion<Series>(c => c.Code, SortDirection.Ascending)];
        }

        public async Task<Series?> FindByCodeAsync(string code, string[]? includes = null)
        {
            // A code that matches no row gives null.
            return await Query(includes).FirstOrDefaultAsync(c => c.Code == code);
        }
    }
}
