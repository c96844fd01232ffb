/*
 * Handling unit types through the inherited entity service alone; the class declares no members of
 * its own.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiHandlingUnitTypeService(IApiClient apiClient, IEntityEventStore entityEventStore)
    : ApiBaseEntityService<HandlingUnitType>(apiClient, entityEventStore), IHandlingUnitTypeService;
