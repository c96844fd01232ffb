/*
 * Pack specs through the inherited entity service, plus a lookup by code and saves for the parts
 * of a pack spec: operation types, levels, materials and products.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiPackSpecService(IApiClient apiClient, IEntityEventStore entityEventStore)
    : ApiBaseEntityService<PackSpec>(apiClient, entityEventStore), IPackSpecService
{
    public Task<PackSpec?> FindByCodeAsync(string code, string[]? includes = null) => CallAsync<PackSpec?>(nameof(FindByCodeAsync), code, includes);

    /// <summary>
    /// CallAsync is typed object? and its result is dropped, because these saves return a plain
    /// Task.
    /// </summary>
    public Task SavePackSpecOperationTypeAsync(PackSpecOperationType packSpecOperationType) => CallAsync<object?>(nameof(SavePackSpecOperationTypeAsync), packSpecOperationType);

    /// <summary>
    /// Each save sends only the part entity it is given.
    /// </summary>
    public Task SavePackSpecLevelAsync(PackSpecLevel packSpecLevel) => CallAsync<object?>(nameof(SavePackSpecLevelAsync), packSpecLevel);

    public Task SavePackSpecMaterialAsync(PackSpecMaterial packSpecMaterial) => CallAsync<object?>(nameof(SavePackSpecMaterialAsync), packSpecMaterial);

    public Task SavePackSpecProductAsync(PackSpecProduct packSpecProduct) => CallAsync<object?>(nameof(SavePackSpecProductAsync), packSpecProduct);
}
