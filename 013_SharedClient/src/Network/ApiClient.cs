/*
 * Owns one SignalR connection to the server and the events around it. InitAsync builds the
 * connection, replacing any earlier one, and binds the hub client's callbacks, but it does not
 * connect; TryConnectAsync then starts it and raises Connected on success. When the connection
 * closes, OnClosed raises Disconnected and starts a single background loop that retries until
 * connected. ApiHub reads the current connection through a delegate, so it follows each
 * replacement.
 */
using System.Reflection;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Shared.Client.Interfaces;
using Shared.Common.Network;

namespace Shared.Client.Network;

/// <summary>
/// The SignalR connection to the API server (http://host:port/hub). The terminal id, when there is
/// one, goes with the connection so the server knows which terminals are connected. A dropped
/// connection raises Disconnected and starts the reconnection task, which retries every
/// ReconnectionDelay until the server answers again.
/// </summary>
public class ApiClient : IApiClient
{
    private readonly IServiceProvider _serviceProvider;
    private readonly ILogger<ApiClient>? _logger;
    private readonly Lock _lock = new();
    private HubConnection? _connection;
    private Task? _reconnectionTask;

    public ApiClient(IServiceProvider serviceProvider, ILogger<ApiClient>? logger = null)
    {
        _serviceProvider = serviceProvider;
        _logger = logger;
        // The lambda reads the field on every hub call, so the hub, built before any connection
        // exists, always uses the latest one from InitAsync.
        Hub = new ApiHub(() => _connection);
    }

    public bool IsConnected => _connection?.State == HubConnectionState.Connected;
    public string? Domain { get; private set; }
    public int Port { get; private set; }
    public Guid? TerminalId { get; private set; }
    public ApiHub Hub { get; }
    public TimeSpan ReconnectionDelay { get; set; } = TimeSpan.FromSeconds(5);

    public event Func<Task>? Connected;
    public event Func<Task>? Disconnected;

    public async Task InitAsync(string host, int port, Guid? terminalId)
    {
        if (_connection is not null)
        {
            // Unhooked before disposal so that shutting the old connection down does not raise
            // Disconnected or start reconnection.
            _connection.Closed -= OnClosed;
            await _connection.DisposeAsync();
        }

        Domain = host;
        Port = port;
        TerminalId = terminalId;
        var url = $"http://{host}:{port}/hub" + (terminalId.HasValue ? $"?terminalId={terminalId}" : "");
        _connection = new HubConnectionBuilder()
            .WithUrl(url)
            .AddJsonProtocol(o => ApiJsonOptions.Configure(o.PayloadSerializerOptions))
            .Build();
        _connection.Closed += OnClosed;

        // The hub client is resolved here, not in the constructor, since its own dependencies
        // (the BarnEntry sync manager) use the Api services that need this client.
        var hubClient = _serviceProvider.GetService<IApiHubClient>();
        if (hubClient is not null) BindCallbacks(_connection, hubClient);
    }

    private static void BindCallbacks(HubConnection connection, IApiHubClient hubClient)
    {
        foreach (var method in hubClient.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
        {
            // Only public instance methods returning exactly Task and with an underscore in their
            // name become callbacks, each registered under its own name with its parameter types;
            // Task<T> and void methods are skipped.
            if (method.ReturnType != typeof(Task) || !method.Name.Contains('_')) continue;
            var parameterTypes = method.GetParameters().Select(p => p.ParameterType).ToArray();
            connection.On(method.Name, parameterTypes, (args, _) => (Task)method.Invoke(hubClient, args)!, null!);
        }
    }

    public async Task<bool> TryConnectAsync()
    {
        if (_connection is null) throw new InvalidOperationException("InitAsync must run first.");
        try
        {
            await _connection.StartAsync();
        }
        catch (Exception ex)
        {
            _logger?.LogWarning("Ligação ao servidor falhou: {Message}", ex.Message);
            return false;
        }
        await RaiseAsync(Connected);
        return true;
    }

    public void StartReconnectionTask()
    {
        lock (_lock)
        {
            if (_reconnectionTask is { IsCompleted: false }) return;
            _reconnectionTask = Task.Run(async () =>
            {
                while (!IsConnected)
                {
                    // Waits before each try, so the first attempt comes a full delay after the
                    // drop; with the default 5 s, a server back after 12 s is reached on the third
                    // try, at about 15 s.
                    await Task.Delay(ReconnectionDelay);
                    // Tries only from Disconnected, since StartAsync from any other state throws;
                    // with no connection yet the loop just waits again.
                    if (_connection?.State == HubConnectionState.Disconnected && await TryConnectAsync()) return;
                }
            });
        }
    }

    private async Task OnClosed(Exception? exception)
    {
        _logger?.LogWarning("Ligação ao servidor perdida: {Message}", exception?.Message);
        await RaiseAsync(Disconnected);
        StartReconnectionTask();
    }

    private async Task RaiseAsync(Func<Task>? handlers)
    {
        if (handlers is null) return;
        // Each handler is awaited on its own, since awaiting the multicast delegate would wait
        // only for the last one's task; one that throws is logged and the rest still run.
        foreach (var handler in handlers.GetInvocationList().Cast<Func<Task>>())
        {
            try
            {
                await handler();
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, "Connection event handler failed");
            }
        }
    }
}
