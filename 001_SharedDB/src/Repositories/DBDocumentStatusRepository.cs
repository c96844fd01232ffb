/*
 * Repository for DocumentStatus rows that adds an exact lookup by code on top of the inherited
 * base repository.
 */
using Shared.DB.Interfaces;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

namespace Shared.DB.Repositories
{
    public class DBDocumentStatusRepository : DBBaseEntityRepository<DocumentStatus>, IDocumentStatusRepository
    {
        protected sealed override Expression<Func<DocumentStatus, object>>[] SearchFields { get; init; }

        public DBDocumentStatusRepository(AppDbContext dbContext) : base(dbContext)
        {
            // Code is left out of the search list; exact code lookups go through FindByCodeAsync.
            SearchFields = new Expression<Func<DocumentStatus, object>>[]
            {
                c => c.Id,
                c => c.Description,
            };
        }

        public async Task<DocumentStatus> FindByCodeAsync(string code, string[]? includes = null)
        {
            // AsNoTracking means the returned entity is not tracked by the context, so editing it
            // changes nothing in the database until it is attached or updated.
            IQueryable<DocumentStatus> query = _dbSet.AsNoTracking().AsQueryable();

            if (includes != null)
            {
                foreach (var includeProperty in includes)
                {
                    query = query.Include(includeProperty);
                }
            }
            // Returns the first row whose Code equals the argument exactly, or null when none
            // matches; includes named by navigation path are loaded with it.
            return await query.Where(ds => ds.Code == code).FirstOrDefaultAsync();
        }
    }
}
