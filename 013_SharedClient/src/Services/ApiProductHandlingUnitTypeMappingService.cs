/*
 * Mappings between products and handling unit types through the inherited entity service, plus a
 * GetAllAsync overload that takes a mapping filter.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiProductHandlingUnitTypeMappingService(IApiClient apiClient, IEntityEventStore entityEventStore)
    : ApiBaseEntityService<ProductHandlingUnitTypeMapping>(apiClient, entityEventStore), IProductHandlingUnitTypeMappingService
{
    /// <summary>
    /// Arguments go to CallAsync in parameter order, and a null filter is sent as null.
    /// </summary>
    public Task<List<ProductHandlingUnitTypeMapping>> GetAllAsync(ProductHandlingUnitTypeMappingFilter? filter = null, string[]? includes = null, bool includeDeleted = false) => CallAsync<List<ProductHandlingUnitTypeMapping>>(nameof(GetAllAsync), filter, includes, includeDeleted);
}
