/*
 * Sets SortOrder ordering for the mappings between document types and statuses, and lists the
 * mappings of one document type.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// The statuses each document type may take and what each moves, in sort order.
    /// </summary>
    public class DBDocumentTypeDocumentStatusMappingRepository : DBBaseEntityRepository<DocumentTypeDocumentStatusMapping>, IDocumentTypeDocumentStatusMappingRepository
    {
        public DBDocumentTypeDocumentStatusMappingRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id];
            DefaultOrder = [new OrderCriterion<DocumentTypeDocumentStatusMapping>(c => c.SortOrder, SortDirection.Ascending)];
        }

        /// <summary>
        /// Filters on DocumentTypeId and sorts by SortOrder explicitly, so the list keeps the
        /// configured status sequence. An unknown type yields an empty list; Id is the only search
        /// field.
        /// </summary>
        public async Task<List<DocumentTypeDocumentStatusMapping>> GetByDocumentTypeIdAsync(Guid documentTypeId, string[]? includes = null)
        {
            return await Query(includes).Where(c => c.DocumentTypeId == documentTypeId).OrderBy(c => c.SortOrder).ToListAsync();
        }
    }
}
