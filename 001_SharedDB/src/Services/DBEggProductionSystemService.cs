/*
 * Serves EggProductionSystem entities through the generic entity service and adds nothing of its
 * own. The constructor only passes the context, the repository and the event store to the base.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBEggProductionSystemService : DBBaseEntityService<EggProductionSystem>, IEggProductionSystemService
    {
        public DBEggProductionSystemService(
            AppDbContext dbContext,
            IEggProductionSystemRepository eggProductionSystemRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, eggProductionSystemRepository, entityEventStore)
        {
            
        }
    }
}
