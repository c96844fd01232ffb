/*
 * Repository for UOM rows that names Id and Name as search fields and orders by Name ascending by
 * default. Every other operation comes from the base repository.
 */
using System.Linq.Expressions;
using Shared.Data.Common;
using Shared.DB.Interfaces;
using DbContext = Shared.Data.DbContexts.AppDbContext;
namespace Shared.DB.Repositories;

public class DBUOMRepository : DBBaseEntityRepository<Data.Entities.UOM>, IUOMRepository
{
    protected sealed override Expression<Func<Data.Entities.UOM, object>>[] SearchFields { get; init; }

    public DBUOMRepository(DbContext dbContext) : base(dbContext)
    {
        SearchFields =
        [
            c => c.Id,
            c => c.Name
        ];
        DefaultOrder =
        [
            new  OrderCriterion<Data.Entities.UOM>(c =>c.Name,SortDirection.Ascending)
        ];
    }
}
