/*
 * Serves EggSize entities through the generic entity service and adds nothing. The constructor
 * only forwards the context, the repository and the event store to the base.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBEggSizeService : DBBaseEntityService<EggSize>, IEggSizeService
    {
        public DBEggSizeService(
            AppDbContext dbContext,
            IEggSizeRepository eggSizeRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, eggSizeRepository, entityEventStore)
        {
            
        }
    }
}
