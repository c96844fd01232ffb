/*
 * Makes operation types searchable by OperationTypeCode, and lists the operation types attached to
 * one pack specification.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Operation types of a pack specification.
    /// </summary>
    public class DBPackSpecOperationTypeRepository : DBBaseEntityRepository<PackSpecOperationType>, IPackSpecOperationTypeRepository
    {
        public DBPackSpecOperationTypeRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id, c => c.OperationTypeCode];
        }

        /// <summary>
        /// Filters on PackSpecId only and applies no ordering; when no rows match, the result is an
        /// empty list.
        /// </summary>
        public async Task<List<PackSpecOperationType>> GetByPackSpecIdAsync(Guid packSpecId, string[]? includes = null)
        {
            return await Query(includes).Where(c => c.PackSpecId == packSpecId).ToListAsync();
        }
    }
}
