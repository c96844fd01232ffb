/*
 * Repository for UOMCategory rows that sets Id and Name as search fields and assigns no default
 * order, so the base class's ordering applies.
 */
using System.Linq.Expressions;
using Shared.DB.Interfaces;
using DbContext = Shared.Data.DbContexts.AppDbContext;
namespace Shared.DB.Repositories;

public class DBUOMCategoryRepository : DBBaseEntityRepository<Data.Entities.UOMCategory>, IUOMCategoryRepository
{
    protected sealed override Expression<Func<Data.Entities.UOMCategory, object>>[] SearchFields { get; init; }

    public DBUOMCategoryRepository(DbContext dbContext) : base(dbContext)
    {
        SearchFields =
        [
            c => c.Id,
            c => c.Name
        ];


    }
}
