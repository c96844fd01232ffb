/*
 * Repository for LotType rows that adds nothing to the inherited base repository beyond an empty
 * search list, so this entity has no searchable properties.
 */
using Shared.DB.Interfaces;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using System.Linq.Expressions;

namespace Shared.DB.Repositories;

public class DBLotTypeRepository : DBBaseEntityRepository<LotType>, ILotTypeRepository
{
    protected sealed override Expression<Func<LotType, object>>[] SearchFields { get; init; }

    public DBLotTypeRepository(AppDbContext dbContext) : base(dbContext)
    {
        SearchFields = Array.Empty<Expression<Func<LotType, object>>>();
    }
}
