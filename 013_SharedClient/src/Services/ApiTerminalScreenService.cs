/*
 * Terminal screens through the inherited entity service alone; the class declares no members of
 * its own.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiTerminalScreenService(IApiClient apiClient, IEntityEventStore entityEventStore)
    : ApiBaseEntityService<TerminalScreen>(apiClient, entityEventStore), ITerminalScreenService;
