/*
 * Sets level-number ordering for packaging material allocations, and returns the allocations
 * recorded against one document.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Packaging materials allocated to a document, by level.
    /// </summary>
    public class DBPackagingMaterialAllocationRepository : DBBaseEntityRepository<PackagingMaterialAllocation>, IPackagingMaterialAllocationRepository
    {
        public DBPackagingMaterialAllocationRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id];
            DefaultOrder = [new OrderCriterion<PackagingMaterialAllocation>(c => c.LevelNumber, SortDirection.Ascending)];
        }

        /// <summary>
        /// Orders by LevelNumber explicitly, which matches the default order, so the lowest level
        /// comes first. An unknown document yields an empty list, and allocations on the same level
        /// have no fixed order relative to each other.
        /// </summary>
        public async Task<List<PackagingMaterialAllocation>> GetByDocumentIdAsync(Guid documentId, string[]? includes = null)
        {
            return await Query(includes).Where(c => c.DocumentId == documentId).OrderBy(c => c.LevelNumber).ToListAsync();
        }
    }
}
