using Shared.Client.Network;

namespace Shared.Client.Interfaces;

/// <summary>
/// The one connection of a program to the API server. Connected and Disconnected are raised on
/// every change of state, the first connection included.
/// </summary>
public interface IApiClient
{
    bool IsConnected { get; }
    string? Domain { get; }
    int Port { get; }
    ApiHub Hub { get; }

    event Func<Task>? Connected;
    event Func<Task>? Disconnected;

    Task InitAsync(string host, int port, Guid? terminalId);
    Task<bool> TryConnectAsync();
    void StartReconnectionTask();
}
