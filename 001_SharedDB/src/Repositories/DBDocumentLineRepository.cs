/*
 * Sets search and line-number ordering for document lines, and fetches the lines of one document.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Lines of a document, in line order.
    /// </summary>
    public class DBDocumentLineRepository : DBBaseEntityRepository<DocumentLine>, IDocumentLineRepository
    {
        public DBDocumentLineRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id, c => c.ProductReference, c => c.Description];
            DefaultOrder = [new OrderCriterion<DocumentLine>(c => c.LineNumber, SortDirection.Ascending)];
        }

        /// <summary>
        /// Sorts by LineNumber explicitly, so callers get the lines in document order. An unknown
        /// document yields an empty list, and lines that share a number have no further
        /// tie-breaker.
        /// </summary>
        public async Task<List<DocumentLine>> GetByDocumentIdAsync(Guid documentId, string[]? includes = null)
        {
            return await Query(includes).Where(c => c.DocumentId == documentId).OrderBy(c => c.LineNumber).ToListAsync();
        }
    }
}
