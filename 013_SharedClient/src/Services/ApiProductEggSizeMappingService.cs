/*
 * Mappings between products and egg sizes through the inherited entity service, plus a fetch by
 * product id and a filtered GetAllAsync.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiProductEggSizeMappingService(IApiClient apiClient, IEntityEventStore entityEventStore)
    : ApiBaseEntityService<ProductEggSizeMapping>(apiClient, entityEventStore), IProductEggSizeMappingService
{
    /// <summary>
    /// includes defaults to null and is sent as null when omitted.
    /// </summary>
    public Task<List<ProductEggSizeMapping>> GetByProductIdAsync(Guid productId, string[] includes = null) => CallAsync<List<ProductEggSizeMapping>>(nameof(GetByProductIdAsync), productId, includes);

    /// <summary>
    /// filter, includes and includeDeleted reach CallAsync in this order.
    /// </summary>
    public Task<List<ProductEggSizeMapping>> GetAllAsync(ProductEggSizeMappingFilter filter = null, string[] includes = null, bool includeDeleted = false) => CallAsync<List<ProductEggSizeMapping>>(nameof(GetAllAsync), filter, includes, includeDeleted);
}
