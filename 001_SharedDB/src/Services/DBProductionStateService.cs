/*
 * Provides the production state service by passing the context, repository and event store to the
 * entity service base; it adds no members of its own.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBProductionStateService : DBBaseEntityService<ProductionState>, IProductionStateService
    {
        public DBProductionStateService(AppDbContext dbContext, IProductionStateRepository productionStateRepository, IEntityEventStore entityEventStore) : base(dbContext, productionStateRepository, entityEventStore)
        {
        }
    }
}
