/*
 * Users through the inherited entity service, plus lookups by username or PIN code and a check of
 * whether a PIN code is already in use.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiUserService : ApiBaseEntityService<User>, IUserService
{
    public ApiUserService(IApiClient apiClient, IEntityEventStore entityEventStore) : base(apiClient, entityEventStore)
    {
    }

    public Task<User?> FindByUsernameAsync(string username, string[]? includes = null) => CallAsync<User?>(nameof(FindByUsernameAsync), username, includes);

    public Task<User?> FindByPinCodeAsync(string pinCode, string[]? includes = null) => CallAsync<User?>(nameof(FindByPinCodeAsync), pinCode, includes);

    /// <summary>
    /// userId is optional and is sent as null when omitted, alongside the PIN code.
    /// </summary>
    public Task<bool> PinCodeExistsAsync(string pinCode, Guid? userId = null) => CallAsync<bool>(nameof(PinCodeExistsAsync), pinCode, userId);
}
