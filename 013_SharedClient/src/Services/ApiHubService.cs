using Shared.Client.Interfaces;

namespace Shared.Client.Services;

/// <summary>What the server knows of its connections: the terminals connected now.</summary>
public class ApiHubService
{
    private readonly IApiClient _apiClient;

    public ApiHubService(IApiClient apiClient)
    {
        _apiClient = apiClient;
    }

    public async Task<List<Guid>> GetConnectedTerminalIdsAsync()
    {
        return await _apiClient.Hub.Hub_GetConnectedTerminalIdsAsync();
    }
}
