/*
 * Runs the base calls, plus lookups by code and by VAT number, on the server's "Customer" service;
 * like all reads, the lookups raise no entity events.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiCustomerService : ApiBaseEntityService<Customer>, ICustomerService
{
    public ApiCustomerService(IApiClient apiClient, IEntityEventStore entityEventStore) : base(apiClient, entityEventStore)
    {
    }

    public Task<Customer?> FindByCodeAsync(string code, string[]? includes = null) => CallAsync<Customer?>(nameof(FindByCodeAsync), code, includes);

    public Task<Customer?> FindByVatNumberAsync(string vatNumber, string[]? includes = null) => CallAsync<Customer?>(nameof(FindByVatNumberAsync), vatNumber, includes);
}
