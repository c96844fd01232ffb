/*
 * Drivers through the inherited entity service alone, bound to the Driver entity and
 * IDriverService.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiDriverService(IApiClient apiClient, IEntityEventStore entityEventStore)
    : ApiBaseEntityService<Driver>(apiClient, entityEventStore), IDriverService;
