/*
 * Forwards both logins to the server's "Auth" service, naming each method with nameof, so renaming
 * either one here changes the method the server is asked to run.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Shared.Client.Services;

/// <summary>Logs in through the server's IAuthService.</summary>
public class ApiAuthService : IAuthService
{
    private readonly IApiClient _apiClient;

    public ApiAuthService(IApiClient apiClient)
    {
        _apiClient = apiClient;
    }

    /// <summary>
    /// A null from the server passes straight through as the result.
    /// </summary>
    public async Task<(User User, string JwtToken)?> Login(string username, string password)
    {
        return await _apiClient.Hub.Service_CallAsync<(User User, string JwtToken)?>("Auth", nameof(Login), username, password);
    }

    public async Task<(User User, string JwtToken)?> LoginWithPinCode(string pinCode)
    {
        return await _apiClient.Hub.Service_CallAsync<(User User, string JwtToken)?>("Auth", nameof(LoginWithPinCode), pinCode);
    }
}
