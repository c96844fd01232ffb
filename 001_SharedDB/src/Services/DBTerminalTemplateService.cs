using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBTerminalTemplateService : DBBaseEntityService<TerminalTemplate>, ITerminalTemplateService
    {
        public DBTerminalTemplateService(
            AppDbContext dbContext,
            ITerminalTemplateRepository terminalTemplateRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, terminalTemplateRepository, entityEventStore)
        {
        }
    }
}
