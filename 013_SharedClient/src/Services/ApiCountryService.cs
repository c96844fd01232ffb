/*
 * Adds FindByIso2Async to the base Api service calls, all run on the server's "Country" service.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiCountryService(IApiClient apiClient, IEntityEventStore entityEventStore)
    : ApiBaseEntityService<Country>(apiClient, entityEventStore), ICountryService
{
    public Task<Country?> FindByIso2Async(string iso2, string[]? includes = null) => CallAsync<Country?>(nameof(FindByIso2Async), iso2, includes);
}
