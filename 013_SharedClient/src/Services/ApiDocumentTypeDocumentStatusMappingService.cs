/*
 * Mappings between document types and statuses, served by the inherited entity service plus one
 * fetch by document type id.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiDocumentTypeDocumentStatusMappingService(IApiClient apiClient, IEntityEventStore entityEventStore)
    : ApiBaseEntityService<DocumentTypeDocumentStatusMapping>(apiClient, entityEventStore), IDocumentTypeDocumentStatusMappingService
{
    /// <summary>
    /// The id and includes go to CallAsync in parameter order, and includes may be null.
    /// </summary>
    public Task<List<DocumentTypeDocumentStatusMapping>> GetByDocumentTypeIdAsync(Guid documentTypeId, string[]? includes = null) => CallAsync<List<DocumentTypeDocumentStatusMapping>>(nameof(GetByDocumentTypeIdAsync), documentTypeId, includes);
}
