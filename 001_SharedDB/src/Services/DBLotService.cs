/*
 * Serves lot queries on top of the shared entity service base. The constructor hands the context,
 * repository and event store to the base class and keeps its own typed repository reference. Each
 * query method passes its filter, includes and deleted-record flag unchanged to that repository
 * and returns the repository's result.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DB.Interfaces;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBLotService : DBBaseEntityService<Lot>, ILotService
    {
        /// <summary>
        /// Typed reference used by the lot-specific query methods below.
        /// </summary>
        private readonly ILotRepository _lotRepository;

        public DBLotService(AppDbContext dbContext, ILotRepository lotRepository, IEntityEventStore entityEventStore) : base(dbContext, lotRepository, entityEventStore)
        {
            _lotRepository = lotRepository;
        }

        public async Task<List<Lot>> GetAllAsync(LotFilter? filter = null, string[]? includes = null)
        {
            return await _lotRepository.GetAllAsync(filter, includes);
        }

        public async Task<DateTime?> GetLastUpdatedAtAsync(LotFilter? filter = null, bool includeDeleted = false)
        {
            return await _lotRepository.GetLastUpdatedAtAsync(filter, includeDeleted);
        }

        public async Task<List<Lot>> GetUpdatedSinceAsync(DateTime dateTime, LotFilter? filter = null, string[]? includes = null, bool includeDeleted = false)
        {
            return await _lotRepository.GetUpdatedSinceAsync(dateTime, filter, includes, includeDeleted);
        }
    }
}
