/*
 * Handling units through the inherited entity service, with extra reads forwarded to CallAsync: a
 * lookup by label code, a filtered list, the last counter and reads of recent changes.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiHandlingUnitService(IApiClient apiClient, IEntityEventStore entityEventStore)
    : ApiBaseEntityService<HandlingUnit>(apiClient, entityEventStore), IHandlingUnitService
{
    public Task<HandlingUnit?> FindByLabelCodeAsync(string labelCode, string[]? includes = null) => CallAsync<HandlingUnit?>(nameof(FindByLabelCodeAsync), labelCode, includes);

    /// <summary>
    /// Filter, includes and includeDeleted are forwarded as given, so a null filter is sent as
    /// null.
    /// </summary>
    public Task<List<HandlingUnit>> GetAllAsync(HandlingUnitFilter? filter = null, string[]? includes = null, bool includeDeleted = false) => CallAsync<List<HandlingUnit>>(nameof(GetAllAsync), filter, includes, includeDeleted);

    /// <summary>
    /// Series and Location go to the call as whole entities rather than ids, together with the
    /// date.
    /// </summary>
    public Task<int> GetLastCounterAsync(Series series, Location location, DateTime date) => CallAsync<int>(nameof(GetLastCounterAsync), series, location, date);

    public Task<DateTime?> GetLastUpdatedAtAsync(HandlingUnitFilter? filter = null, bool includeDeleted = false) => CallAsync<DateTime?>(nameof(GetLastUpdatedAtAsync), filter, includeDeleted);

    /// <summary>
    /// Takes the same filter and includeDeleted as GetLastUpdatedAtAsync, with dateTime sent as the
    /// first argument.
    /// </summary>
    public Task<List<HandlingUnit>> GetUpdatedSinceAsync(DateTime dateTime, HandlingUnitFilter? filter = null, string[]? includes = null, bool includeDeleted = false) => CallAsync<List<HandlingUnit>>(nameof(GetUpdatedSinceAsync), dateTime, filter, includes, includeDeleted);
}
