/*
 * Reads terminal printers. A text search matches only the printer name, and lists come sorted by
 * name, ascending.
 */
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    public class DBTerminalPrinterRepository : DBBaseEntityRepository<TerminalPrinter>, ITerminalPrinterRepository
    {
        public DBTerminalPrinterRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Name];
            DefaultOrder = [new OrderCriterion<TerminalPrinter>(c => c.Name, SortDirection.Ascending)];
        }
    }
}
