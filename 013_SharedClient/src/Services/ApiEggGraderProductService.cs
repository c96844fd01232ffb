/*
 * Egg grader products through the inherited entity service, plus a fetch of all products for one
 * egg grader id, forwarded to CallAsync under its own method name.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiEggGraderProductService(IApiClient apiClient, IEntityEventStore entityEventStore)
    : ApiBaseEntityService<EggGraderProduct>(apiClient, entityEventStore), IEggGraderProductService
{
    public Task<List<EggGraderProduct>> GetByEggGraderIdAsync(Guid eggGraderId, string[]? includes = null) => CallAsync<List<EggGraderProduct>>(nameof(GetByEggGraderIdAsync), eggGraderId, includes);
}
