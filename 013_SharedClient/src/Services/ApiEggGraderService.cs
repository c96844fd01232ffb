/*
 * Egg graders through the inherited entity service, plus a lookup by code whose result type is a
 * nullable EggGrader.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiEggGraderService(IApiClient apiClient, IEntityEventStore entityEventStore)
    : ApiBaseEntityService<EggGrader>(apiClient, entityEventStore), IEggGraderService
{
    public Task<EggGrader?> FindByCodeAsync(string code, string[]? includes = null) => CallAsync<EggGrader?>(nameof(FindByCodeAsync), code, includes);
}
