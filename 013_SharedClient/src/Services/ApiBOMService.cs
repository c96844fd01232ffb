/*
 * Gives bills of materials the base Api service's calls, run on the server's "BOM" service.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiBOMService(IApiClient apiClient, IEntityEventStore entityEventStore)
    : ApiBaseEntityService<BOM>(apiClient, entityEventStore), IBOMService;
