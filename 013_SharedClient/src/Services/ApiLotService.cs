using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiLotService(IApiClient apiClient, IEntityEventStore entityEventStore)
    : ApiBaseEntityService<Lot>(apiClient, entityEventStore), ILotService
{
    /// <summary>
    /// The two GetAllAsync take two arguments each, so a call by name and count could not tell
    /// them apart on the server: each has its own hub call.
    /// </summary>
    public Task<List<Lot>> GetAllAsync(LotFilter? filter = null, string[]? includes = null) => _apiClient.Hub.Lot_GetAllFilteredAsync(filter, includes);

    public new Task<List<Lot>> GetAllAsync(string[]? includes = null, bool includeDeleted = false) => _apiClient.Hub.Lot_GetAllAsync(includes, includeDeleted);

    public Task<DateTime?> GetLastUpdatedAtAsync(LotFilter? filter = null, bool includeDeleted = false) => CallAsync<DateTime?>(nameof(GetLastUpdatedAtAsync), filter, includeDeleted);

    public Task<List<Lot>> GetUpdatedSinceAsync(DateTime dateTime, LotFilter? filter = null, string[]? includes = null, bool includeDeleted = false) => CallAsync<List<Lot>>(nameof(GetUpdatedSinceAsync), dateTime, filter, includes, includeDeleted);
}
