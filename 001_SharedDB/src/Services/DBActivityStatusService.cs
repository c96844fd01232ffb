/*
 * Serves ActivityStatus entities through the shared generic entity service and adds no members of
 * its own. The constructor only passes the context, the repository and the event store on to the
 * base.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBActivityStatusService : DBBaseEntityService<ActivityStatus>, IActivityStatusService
    {
        public DBActivityStatusService(
            AppDbContext dbContext,
            IActivityStatusRepository activityStatusRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, activityStatusRepository, entityEventStore)
        {
        }
    }
}
