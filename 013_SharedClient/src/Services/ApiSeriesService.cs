/*
 * Series through the inherited entity service, plus a lookup by code whose result type allows
 * null, sent to CallAsync under its own name.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiSeriesService(IApiClient apiClient, IEntityEventStore entityEventStore)
    : ApiBaseEntityService<Series>(apiClient, entityEventStore), ISeriesService
{
    public Task<Series?> FindByCodeAsync(string code, string[]? includes = null) => CallAsync<Series?>(nameof(FindByCodeAsync), code, includes);
}
