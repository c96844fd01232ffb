/*
 * Terminal screens use the shared entity service unchanged. This class binds
 * ITerminalScreenService to the screen repository, the context and the event store.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBTerminalScreenService : DBBaseEntityService<TerminalScreen>, ITerminalScreenService
    {
        public DBTerminalScreenService(
            AppDbContext dbContext,
            ITerminalScreenRepository terminalScreenRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, terminalScreenRepository, entityEventStore)
        {
        }
    }
}
