/*
 * Repository for ActivityStatus rows that leaves all data access to the inherited base repository
 * and only supplies its searchable properties.
 */
using Shared.DB.Interfaces;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using System.Linq.Expressions;

namespace Shared.DB.Repositories;

    public class DBActivityStatusRepository : DBBaseEntityRepository<ActivityStatus>, IActivityStatusRepository
    {
        protected sealed override Expression<Func<ActivityStatus, object>>[] SearchFields { get; init; }

        public DBActivityStatusRepository(AppDbContext dbContext) : base(dbContext)
        {
            // Search covers Id, Code and Description, passed to the base class through the sealed
            // SearchFields override.
            SearchFields = new Expression<Func<ActivityStatus, object>>[]
            {
                c => c.Id,
                c => c.Code,
                c => c.Description,
            };
        }
    }
