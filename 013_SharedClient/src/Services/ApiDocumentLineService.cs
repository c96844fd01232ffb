/*
 * Runs the base calls plus GetByDocumentIdAsync, which fetches the lines of one document, on the
 * server's "DocumentLine" service; reads raise no events.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiDocumentLineService(IApiClient apiClient, IEntityEventStore entityEventStore)
    : ApiBaseEntityService<DocumentLine>(apiClient, entityEventStore), IDocumentLineService
{
    public Task<List<DocumentLine>> GetByDocumentIdAsync(Guid documentId, string[]? includes = null) => CallAsync<List<DocumentLine>>(nameof(GetByDocumentIdAsync), documentId, includes);
}
