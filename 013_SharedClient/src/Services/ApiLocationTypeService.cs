/*
 * Location types through the inherited entity service alone; the class adds no members of its own.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiLocationTypeService(IApiClient apiClient, IEntityEventStore entityEventStore)
    : ApiBaseEntityService<LocationType>(apiClient, entityEventStore), ILocationTypeService;
