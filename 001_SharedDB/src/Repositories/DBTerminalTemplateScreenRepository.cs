/*
 * Repository for TerminalTemplateScreen rows with an empty search-field list and no default order
 * of its own, so all its behaviour comes from the base repository.
 */
using System.Linq.Expressions;
using Shared.DB.Interfaces;
using DbContext = Shared.Data.DbContexts.AppDbContext;
namespace Shared.DB.Repositories;

public class DBTerminalTemplateScreenRepository : DBBaseEntityRepository<Data.Entities.TerminalTemplateScreen>, ITerminalTemplateScreenRepository
{
    protected sealed override Expression<Func<Data.Entities.TerminalTemplateScreen, object>>[] SearchFields { get; init; }

    public DBTerminalTemplateScreenRepository(DbContext dbContext) : base(dbContext)
    {
        SearchFields = [];
    }
}
