/*
 * Serves HandlingUnit entities through the generic entity service and adds read queries that each
 * forward their arguments unchanged to the handling unit repository. The queries cover a lookup by
 * label code, filtered listing, a counter read keyed by series, location and date, and a pair of
 * change-tracking reads.
 */
using System;
using System.Collections.Generic;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBHandlingUnitService : DBBaseEntityService<HandlingUnit>, IHandlingUnitService
    {
        /// <summary>
        /// Typed as IHandlingUnitRepository because each extra query here is declared on that
        /// interface.
        /// </summary>
        private readonly IHandlingUnitRepository _handlingUnitRepository;

        public DBHandlingUnitService(
            AppDbContext dbContext,
            IHandlingUnitRepository handlingUnitRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, handlingUnitRepository, entityEventStore)
        {
            _handlingUnitRepository = handlingUnitRepository;
        }

        public async Task<HandlingUnit?> FindByLabelCodeAsync(string labelCode, string[]? includes = null)
        {
            return await _handlingUnitRepository.FindByLabelCodeAsync(labelCode, includes);
        }

        /// <summary>
        /// This overload takes a HandlingUnitFilter; a null filter, null includes and the default
        /// includeDeleted of false are all passed to the repository as given.
        /// </summary>
        public async Task<List<HandlingUnit>> GetAllAsync(HandlingUnitFilter? filter = null, string[]? includes = null, bool includeDeleted = false)
        {
            return await _handlingUnitRepository.GetAllAsync(filter, includes, includeDeleted);
        }

        /// <summary>
        /// Returns the repository's int for this series, location and date combination.
        /// </summary>
        public async Task<int> GetLastCounterAsync(Series series, Location location, DateTime date)
        {
            return await _handlingUnitRepository.GetLastCounterAsync(series, location, date);
        }

        /// <summary>
        /// Takes the same filter and includeDeleted arguments as GetUpdatedSinceAsync, so the two
        /// can read the same set of units. The result is null-capable and is returned as the
        /// repository gives it.
        /// </summary>
        public async Task<DateTime?> GetLastUpdatedAtAsync(HandlingUnitFilter? filter = null, bool includeDeleted = false)
        {
            return await _handlingUnitRepository.GetLastUpdatedAtAsync(filter, includeDeleted);
        }

        /// <summary>
        /// The repository receives dateTime as the boundary, along with the same filter, includes
        /// and includeDeleted flag that GetAllAsync accepts.
        /// </summary>
        public async Task<List<HandlingUnit>> GetUpdatedSinceAsync(DateTime dateTime, HandlingUnitFilter? filter = null, string[]? includes = null, bool includeDeleted = false)
        {
            return await _handlingUnitRepository.GetUpdatedSinceAsync(dateTime, filter, includes, includeDeleted);
        }
    }
}
