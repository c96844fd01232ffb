/*
 * Locations through the inherited entity service, plus a GetAllAsync overload that takes a
 * LocationFilter.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiLocationService(IApiClient apiClient, IEntityEventStore entityEventStore)
    : ApiBaseEntityService<Location>(apiClient, entityEventStore), ILocationService
{
    /// <summary>
    /// All three arguments go to CallAsync in parameter order, and a null filter is sent as null.
    /// </summary>
    public Task<List<Location>> GetAllAsync(LocationFilter? filter = null, string[]? includes = null, bool includeDeleted = false) => CallAsync<List<Location>>(nameof(GetAllAsync), filter, includes, includeDeleted);
}
