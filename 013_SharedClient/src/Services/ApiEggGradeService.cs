/*
 * Egg grades through the inherited entity service alone, typed to EggGrade and exposed as
 * IEggGradeService.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiEggGradeService(IApiClient apiClient, IEntityEventStore entityEventStore)
    : ApiBaseEntityService<EggGrade>(apiClient, entityEventStore), IEggGradeService;
