/*
 * Repository for TerminalScreen rows that only names Id and Name as search fields and sets no
 * default order of its own.
 */
using System.Linq.Expressions;
using Shared.DB.Interfaces;
using DbContext = Shared.Data.DbContexts.AppDbContext;
namespace Shared.DB.Repositories;

public class DBTerminalScreenRepository : DBBaseEntityRepository<Data.Entities.TerminalScreen>, ITerminalScreenRepository
{
    protected sealed override Expression<Func<Data.Entities.TerminalScreen, object>>[] SearchFields { get; init; }

    public DBTerminalScreenRepository(DbContext dbContext) : base(dbContext)
    {
        SearchFields =
        [
            c => c.Id,
            c => c.Name
        ];
    }
}
