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

    /// <summary>Whether another user than the one with userId already has this PIN code.</summary>
    public async Task<bool> PinCodeExistsAsync(string pinCode, Guid? userId)
    {
        var user = await FindByPinCodeAsync(pinCode);
        return user is not null && user.Id != userId;
    }
}
