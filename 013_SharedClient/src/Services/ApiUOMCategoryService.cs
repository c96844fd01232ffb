/*
 * Unit of measure categories through the inherited entity service alone; the class adds no
 * members.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiUOMCategoryService(IApiClient apiClient, IEntityEventStore entityEventStore)
    : ApiBaseEntityService<UOMCategory>(apiClient, entityEventStore), IUOMCategoryService;
