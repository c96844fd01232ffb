/*
 * Reads terminal types. A text search matches code or name, but lists are sorted by name, not by
 * code.
 */
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    public class DBTerminalTypeRepository : DBBaseEntityRepository<TerminalType>, ITerminalTypeRepository
    {
        public DBTerminalTypeRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Code, c => c.Name];
            DefaultOrder = [new OrderCriterion<TerminalType>(c => c.Name, SortDirection.Ascending)];
        }
    }
}
