/*
 * Terminal printers need nothing beyond the shared entity service. The constructor hands the
 * context, the printer repository and the event store to the base.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBTerminalPrinterService : DBBaseEntityService<TerminalPrinter>, ITerminalPrinterService
    {
        public DBTerminalPrinterService(
            AppDbContext dbContext,
            ITerminalPrinterRepository terminalPrinterRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, terminalPrinterRepository, entityEventStore)
        {
        }
    }
}
