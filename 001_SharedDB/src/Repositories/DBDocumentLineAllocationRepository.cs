/*
 * Reads the allocation rows of one document line without change tracking, and eagerly loads
 * whatever navigation paths the caller names. It declares no search fields for the base
 * repository's text search.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using System.Linq.Expressions;

namespace Shared.DB.Repositories
{
    public class DBDocumentLineAllocationRepository(AppDbContext dbContext) : DBBaseEntityRepository<DocumentLineAllocation>(dbContext), IDocumentLineAllocationRepository
    {
        protected override Expression<Func<DocumentLineAllocation, object>>[] SearchFields { get; init; } = [];

        public async Task<List<DocumentLineAllocation>> GetByDocumentLineIdAsync(Guid documentLineId, string[]? includes = null)
        {
            var query = _dbSet
                .AsNoTracking()
                .Where(dl => dl.DocumentLineId == documentLineId);

            // A null includes array loads only the allocation rows; each string is an EF Core
            // navigation path.
            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }

            return await query.ToListAsync();
        }
    }
}
