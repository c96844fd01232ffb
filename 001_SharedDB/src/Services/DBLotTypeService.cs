/*
 * Binds lot types to the shared entity service base by passing the context, repository and event
 * store through its constructor; every other behaviour comes from that base class.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBLotTypeService : DBBaseEntityService<LotType>, ILotTypeService
    {
        private readonly ILotTypeRepository _lotTypeRepository;

        public DBLotTypeService(AppDbContext dbContext, ILotTypeRepository lotTypeRepository, IEntityEventStore entityEventStore) : base(dbContext, lotTypeRepository, entityEventStore)
        {
            _lotTypeRepository = lotTypeRepository;
        }
    }
}
