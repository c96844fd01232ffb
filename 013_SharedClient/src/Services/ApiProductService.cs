/*
 * Products through the inherited entity service, plus a filtered list, a paged search and a lookup
 * by reference, each forwarded to CallAsync.
 */
using Shared.Client.Interfaces;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiProductService(IApiClient apiClient, IEntityEventStore entityEventStore)
    : ApiBaseEntityService<Product>(apiClient, entityEventStore), IProductService
{
    public Task<List<Product>> GetAllAsync(ProductFilter? filter = null, string[]? includes = null, bool includeDeleted = false) => CallAsync<List<Product>>(nameof(GetAllAsync), filter, includes, includeDeleted);

    /// <summary>
    /// This client does no paging itself: page number and size, search text, filter and includes
    /// are sent in this order.
    /// </summary>
    public Task<PaginatedResult<Product>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, ProductFilter? filter = null, string[]? includes = null) => CallAsync<PaginatedResult<Product>>(nameof(GetPaginatedAsync), pageNumber, pageSize, search, filter, includes);

    /// <summary>
    /// Looks up a product by its reference, and the result type allows null.
    /// </summary>
    public Task<Product?> FindByReferenceAsync(string reference, string[]? includes = null) => CallAsync<Product?>(nameof(FindByReferenceAsync), reference, includes);
}
