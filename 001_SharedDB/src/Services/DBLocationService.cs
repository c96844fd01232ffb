/*
 * Serves locations through the shared entity service and adds a filtered list read. That read
 * passes the LocationFilter, the includes and the deleted flag unchanged to the location
 * repository.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBLocationService : DBBaseEntityService<Location>, ILocationService
    {
        private readonly ILocationRepository _locationRepository;

        public DBLocationService(
            AppDbContext dbContext,
            ILocationRepository locationRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, locationRepository, entityEventStore)
        {
            // The base keeps the repository as well; this typed copy is what gives access to the
            // filtered GetAllAsync.
            _locationRepository = locationRepository;
        }

        public async Task<List<Location>> GetAllAsync(LocationFilter? filter = null, string[]? includes = null, bool includeDeleted = false)
        {
            return await _locationRepository.GetAllAsync(filter, includes, includeDeleted);
        }
    }
}
