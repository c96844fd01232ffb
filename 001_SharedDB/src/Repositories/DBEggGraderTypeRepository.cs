/*
 * Repository for EggGraderType rows that only tells the inherited base repository to search on Id
 * and Name.
 */
using Shared.DB.Interfaces;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using System.Linq.Expressions;

namespace Shared.DB.Repositories
{
    public class DBEggGraderTypeRepository : DBBaseEntityRepository<EggGraderType>, IEggGraderTypeRepository
    {
        protected sealed override Expression<Func<EggGraderType, object>>[] SearchFields { get; init; }

        public DBEggGraderTypeRepository(AppDbContext dbContext) : base(dbContext)
        {
            // No DefaultOrder is set, so ordering is whatever the base class does without one.
            SearchFields = new Expression<Func<EggGraderType, object>>[]
            {
                c => c.Id,
                c => c.Name,
            };
        }
    }
}
