/*
 * Terminal states go through the shared entity service unchanged. The constructor passes the
 * context, the state repository and the event store to the base.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBTerminalStateService : DBBaseEntityService<TerminalState>, ITerminalStateService
    {
        public DBTerminalStateService(
            AppDbContext dbContext,
            ITerminalStateRepository terminalStateRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, terminalStateRepository, entityEventStore)
        {
        }
    }
}
