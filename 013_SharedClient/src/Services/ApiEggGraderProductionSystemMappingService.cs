/*
 * Mappings between egg graders and production systems, served by the inherited entity service plus
 * a fetch by egg grader id.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiEggGraderProductionSystemMappingService(IApiClient apiClient, IEntityEventStore entityEventStore)
    : ApiBaseEntityService<EggGraderProductionSystemMapping>(apiClient, entityEventStore), IEggGraderProductionSystemMappingService
{
    /// <summary>
    /// The egg grader id and includes are sent to CallAsync in parameter order.
    /// </summary>
    public Task<List<EggGraderProductionSystemMapping>> GetByEggGraderIdAsync(Guid eggGraderId, string[]? includes = null) => CallAsync<List<EggGraderProductionSystemMapping>>(nameof(GetByEggGraderIdAsync), eggGraderId, includes);
}
