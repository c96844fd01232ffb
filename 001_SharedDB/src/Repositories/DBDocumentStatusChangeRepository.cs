/*
 * Gives status-change records their settings in the base repository: Id is the only search field,
 * and the default order puts the latest ChangedAt first. The class adds no queries, so all reads
 * go through the inherited members.
 */
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// The record of document status changes, newest first.
    /// </summary>
    public class DBDocumentStatusChangeRepository : DBBaseEntityRepository<DocumentStatusChange>, IDocumentStatusChangeRepository
    {
        public DBDocumentStatusChangeRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id];
            DefaultOrder = [new OrderCriterion<DocumentStatusChange>(c => c.ChangedAt, SortDirection.Descending)];
        }
    }
}
