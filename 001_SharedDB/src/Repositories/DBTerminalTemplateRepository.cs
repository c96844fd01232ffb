/*
 * Repository for TerminalTemplate rows that only configures the base class. Name is the single
 * search field, and Name ascending is the default order.
 */
using System.Linq.Expressions;
using Shared.Data.Common;
using Shared.DB.Interfaces;
using DbContext = Shared.Data.DbContexts.AppDbContext;
namespace Shared.DB.Repositories;

public class DBTerminalTemplateRepository : DBBaseEntityRepository<Data.Entities.TerminalTemplate>, ITerminalTemplateRepository
{
    protected sealed override Expression<Func<Data.Entities.TerminalTemplate, object>>[] SearchFields { get; init; }

    public DBTerminalTemplateRepository(DbContext dbContext) : base(dbContext)
    {
        SearchFields =
        [
            c => c.Name
        ];
        DefaultOrder =
        [
            new  OrderCriterion<Data.Entities.TerminalTemplate>(c =>c.Name,SortDirection.Ascending)
        ];

    }
}
