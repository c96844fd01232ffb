/*
 * Vehicles through the inherited entity service, plus a lookup by license plate whose result type
 * allows null, forwarded to CallAsync.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiVehicleService(IApiClient apiClient, IEntityEventStore entityEventStore)
    : ApiBaseEntityService<Vehicle>(apiClient, entityEventStore), IVehicleService
{
    public Task<Vehicle?> FindByLicensePlateAsync(string licensePlate, string[]? includes = null) => CallAsync<Vehicle?>(nameof(FindByLicensePlateAsync), licensePlate, includes);
}
