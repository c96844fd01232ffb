/*
 * Service for pack spec levels that adds a lookup by pack spec id to the inherited entity
 * operations and passes that lookup to the level repository.
 */
using Shared.DB.Interfaces;
using Shared.Data.Entities;
using Shared.Data.DbContexts;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBPackSpecLevelService : DBBaseEntityService<PackSpecLevel>, IPackSpecLevelService
    {
        /// <summary>
        /// Casts the inherited repository on each access instead of holding a second field. This
        /// works because the constructor passes an IPackSpecLevelRepository to the base.
        /// </summary>
        private IPackSpecLevelRepository _packSpecLevelRepository { get { return (IPackSpecLevelRepository)_repository; } }

        public DBPackSpecLevelService(
            AppDbContext dbContext,
            IPackSpecLevelRepository packSpecLevelRepository,
            IEntityEventStore entityEventStore) : base(dbContext, packSpecLevelRepository, entityEventStore)
        {
        }

        public async Task<List<PackSpecLevel>> GetByPackSpecIdAsync(Guid packSpecId, string[]? includes = null)
        {
            return await _packSpecLevelRepository.GetByPackSpecIdAsync(packSpecId, includes);
        }
    }
}
