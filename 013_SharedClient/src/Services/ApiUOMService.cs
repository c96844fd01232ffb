/*
 * Units of measure through the inherited entity service, plus a call with no arguments for the
 * system base unit, which may be null.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiUOMService(IApiClient apiClient, IEntityEventStore entityEventStore)
    : ApiBaseEntityService<UOM>(apiClient, entityEventStore), IUOMService
{
    public Task<UOM?> GetSystemBaseUnitAsync() => CallAsync<UOM?>(nameof(GetSystemBaseUnitAsync));
}
