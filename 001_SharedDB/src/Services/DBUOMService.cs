using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBUOMService : DBBaseEntityService<UOM>, IUOMService
    {
        public DBUOMService(
            AppDbContext dbContext,
            IUOMRepository uomRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, uomRepository, entityEventStore)
        {
        }

        /// <summary>
        /// The system base unit is the seeded unit with the fixed UOM.BaseUnitId.
        /// </summary>
        public async Task<UOM?> GetSystemBaseUnitAsync()
        {
            return await _repository.FindByIdAsync(UOM.BaseUnitId);
        }
    }
}
