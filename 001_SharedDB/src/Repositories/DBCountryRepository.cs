using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Countries, searchable by name and ISO code, ordered by name; looked up by ISO 3166 alpha-2 code.
    /// </summary>
    public class DBCountryRepository : DBBaseEntityRepository<Country>, ICountryRepository
    {
        public DBCountryRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id, c => c.Name, c => c.Iso2];
            DefaultOrder = [new OrderCriterion<Country>(c => c.Name, SortDirection.Ascending)];
        }

        public async Task<Country?> FindByIso2Async(string iso2, string[]? includes = null)
        {
            return await Query(includes).FirstOrDefaultAsync(c => c.Iso2 == iso2);
        }
    }
}
