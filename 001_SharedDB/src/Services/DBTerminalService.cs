/*
 * Terminals use the shared entity service with no additions, built from the context, the terminal
 * repository and the event store.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBTerminalService : DBBaseEntityService<Terminal>, ITerminalService
    {
        public DBTerminalService(
            AppDbContext dbContext,
            ITerminalRepository terminalRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, terminalRepository, entityEventStore)
        {
        }
    }
}
