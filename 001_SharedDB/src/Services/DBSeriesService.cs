/*
 * Serves series through the shared entity service and adds a lookup by code, which goes straight
 * to the series repository.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBSeriesService : DBBaseEntityService<Series>, ISeriesService
    {
        private readonly ISeriesRepository _seriesRepository;

        public DBSeriesService(
            AppDbContext dbContext,
            ISeriesRepository seriesRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, seriesRepository, entityEventStore)
        {
            // Held as ISeriesRepository because FindByCodeAsync is declared on that interface.
            _seriesRepository = seriesRepository;
        }

        public async Task<Series?> FindByCodeAsync(string code, string[]? includes = null)
        {
            return await _seriesRepository.FindByCodeAsync(code, includes);
        }
    }
}
