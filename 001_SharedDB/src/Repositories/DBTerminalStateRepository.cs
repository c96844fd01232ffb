/*
 * Reads terminal states. A text search can match only the Id, and this constructor sets no default
 * order.
 */
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// The screen each terminal shows.
    /// </summary>
    public class DBTerminalStateRepository : DBBaseEntityRepository<TerminalState>, ITerminalStateRepository
    {
        public DBTerminalStateRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id];
        }
    }
}
