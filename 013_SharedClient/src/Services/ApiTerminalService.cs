/*
 * Terminals through the inherited entity service alone; the class adds no members of its own.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiTerminalService(IApiClient apiClient, IEntityEventStore entityEventStore)
    : ApiBaseEntityService<Terminal>(apiClient, entityEventStore), ITerminalService;
