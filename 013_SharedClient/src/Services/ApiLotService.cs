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
    /// Its own hub call: the base GetAllAsync takes two arguments as well, so a call by name and
    /// count could not tell the two apart.
    /// </summary>
    public Task<List<Lot>> GetAllAsync(LotFilter? filter = null, string[]? includes = null) => _apiClient.Hub.Lot_GetAllAsync(filter, includes);

    public Task<DateTime?> GetLastUpdatedAtAsync(LotFilter? filter = null, bool includeDeleted = false) => CallAsync<DateTime?>(nameof(GetLastUpdatedAtAsync), filter, includeDeleted);

    public Task<List<Lot>> GetUpdatedSinceAsync(DateTime dateTime, LotFilter? filter = null, string[]? includes = null, bool includeDeleted = false) => CallAsync<List<Lot>>(nameof(GetUpdatedSinceAsync), dateTime, filter, includes, includeDeleted);
}
