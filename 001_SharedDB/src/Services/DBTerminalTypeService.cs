/*
 * Terminal types use the shared entity service as it is. Only the context, the terminal type
 * repository and the event store are passed to the base.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBTerminalTypeService : DBBaseEntityService<TerminalType>, ITerminalTypeService
    {
        public DBTerminalTypeService(
            AppDbContext dbContext,
            ITerminalTypeRepository terminalTypeRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, terminalTypeRepository, entityEventStore)
        {
        }
    }
}
