/*
 * Gives activity statuses every base Api service call, run on the server's "ActivityStatus"
 * service, the entity's type name.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiActivityStatusService(IApiClient apiClient, IEntityEventStore entityEventStore)
    : ApiBaseEntityService<ActivityStatus>(apiClient, entityEventStore), IActivityStatusService;
