/*
 * Suppliers through the inherited entity service, plus a lookup by code and a paged search, both
 * forwarded to CallAsync.
 */
using Shared.Client.Interfaces;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiSupplierService(IApiClient apiClient, IEntityEventStore entityEventStore)
    : ApiBaseEntityService<Supplier>(apiClient, entityEventStore), ISupplierService
{
    public Task<Supplier?> FindByCodeAsync(string code, string[]? includes = null) => CallAsync<Supplier?>(nameof(FindByCodeAsync), code, includes);

    /// <summary>
    /// This client does no paging itself: page number and size, search text, filter and includes go
    /// to CallAsync in that order.
    /// </summary>
    public Task<PaginatedResult<Supplier>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, SupplierFilter? filter = null, string[]? includes = null) => CallAsync<PaginatedResult<Supplier>>(nameof(GetPaginatedAsync), pageNumber, pageSize, search, filter, includes);
}
