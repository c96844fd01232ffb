/*
 * Serves LocationType entities through the generic entity service and adds nothing. The
 * constructor only forwards the context, the repository and the event store to the base.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBLocationTypeService : DBBaseEntityService<LocationType>, ILocationTypeService
    {
        public DBLocationTypeService(
            AppDbContext dbContext,
            ILocationTypeRepository locationTypeRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, locationTypeRepository, entityEventStore)
        {

        }
    }
}
