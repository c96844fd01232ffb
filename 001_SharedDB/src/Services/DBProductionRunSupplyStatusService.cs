/*
 * Provides production run supply statuses only through the inherited base entity service, handing
 * the supply status repository, database context and event store to the base constructor.
 */
using Shared.DB.Interfaces;
using Shared.Data.Entities;
using Shared.Data.DbContexts;
using Shared.Interfaces;
using Shared.Events.Interfaces;

namespace Shared.DB.Services
{
    public class DBProductionRunSupplyStatusService : DBBaseEntityService<ProductionRunSupplyStatus>, IProductionRunSupplyStatusService
    {
        public DBProductionRunSupplyStatusService(
            AppDbContext dbContext,
            IProductionRunSupplyStatusRepository productionRunSupplyStatusRepository,
            IEntityEventStore entityEventStore) : base(dbContext, productionRunSupplyStatusRepository, entityEventStore)
        {
        }
    }
}
