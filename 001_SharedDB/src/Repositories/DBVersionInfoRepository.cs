/*
 * Internal repository for VersionInfo rows that declares no search fields and no default order, so
 * it relies entirely on the base repository.
 */
using System.Linq.Expressions;
using Shared.DB.Interfaces;
using DbContext = Shared.Data.DbContexts.AppDbContext;
namespace Shared.DB.Repositories;

internal class DBVersionInfoRepository : DBBaseEntityRepository<Data.Entities.VersionInfo>, IVersionInfoRepository
{
    protected sealed override Expression<Func<Data.Entities.VersionInfo, object>>[] SearchFields { get; init; }

    public DBVersionInfoRepository(DbContext dbContext) : base(dbContext)
    {
        SearchFields = [];
    }
}
