/*
 * Document statuses through the inherited entity service, plus a lookup by code whose result type
 * allows null, forwarded to CallAsync under its own name.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiDocumentStatusService(IApiClient apiClient, IEntityEventStore entityEventStore)
    : ApiBaseEntityService<DocumentStatus>(apiClient, entityEventStore), IDocumentStatusService
{
    public Task<DocumentStatus?> FindByCodeAsync(string code, string[]? includes = null) => CallAsync<DocumentStatus?>(nameof(FindByCodeAsync), code, includes);
}
