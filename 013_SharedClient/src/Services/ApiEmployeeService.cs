/*
 * Employees through the inherited entity service, plus a lookup by code whose result type allows
 * null, forwarded to CallAsync under its own name.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiEmployeeService(IApiClient apiClient, IEntityEventStore entityEventStore)
    : ApiBaseEntityService<Employee>(apiClient, entityEventStore), IEmployeeService
{
    public Task<Employee?> FindByCodeAsync(string code, string[]? includes = null) => CallAsync<Employee?>(nameof(FindByCodeAsync), code, includes);
}
