/*
 * Serves EggGraderProductionSystemMapping entities through the generic entity service. It adds one
 * query that lists the mappings of a given egg grader id, forwarding that id and the optional
 * include list to the mapping repository unchanged.
 */
using System;
using System.Collections.Generic;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBEggGraderProductionSystemMappingService : DBBaseEntityService<EggGraderProductionSystemMapping>, IEggGraderProductionSystemMappingService
    {
        /// <summary>
        /// Typed as the mapping repository interface so that GetByEggGraderIdAsync can be called on
        /// it.
        /// </summary>
        private readonly IEggGraderProductionSystemMappingRepository _eggGraderProductionSystemMappingRepository;

        public DBEggGraderProductionSystemMappingService(
            AppDbContext dbContext,
            IEggGraderProductionSystemMappingRepository eggGraderProductionSystemMappingRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, eggGraderProductionSystemMappingRepository, entityEventStore)
        {
            _eggGraderProductionSystemMappingRepository = eggGraderProductionSystemMappingRepository;
        }

        /// <summary>
        /// Returns the repository's list directly; includes names related data for the repository
        /// to load with each mapping.
        /// </summary>
        public async Task<List<EggGraderProductionSystemMapping>> GetByEggGraderIdAsync(Guid eggGraderId, string[]? includes = null)
        {
            return await _eggGraderProductionSystemMappingRepository.GetByEggGraderIdAsync(eggGraderId, includes);
        }

    }
}
