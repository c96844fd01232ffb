/*
 * Runs an API server for integration tests and hands out client service providers connected to it.
 * xUnit calls InitializeAsync before the tests, which starts the server on the loopback address at
 * a port picked once per fixture, with its database and updates folder under a fresh temp
 * directory. ConnectAsync builds one client container per simulated program and keeps it, so
 * DisposeAsync can dispose every client before it stops the server. After stopping, the SQLite
 * pools are cleared and then the whole temp directory is deleted.
 */
using System.Net;
using System.Net.Sockets;
using ApiServer;
using Backoffice.Hubs;
using Microsoft.AspNetCore.Builder;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using Shared.Data.Entities;
using Shared.Client.Interfaces;
using Shared.Client.Network;
using Shared.Client.Services;
using Shared.Events.Interfaces;
using Shared.Events.Services;
using Shared.Interfaces;
using Xunit;

namespace Tests.Api;

/// <summary>
/// The stand-in API server on 127.0.0.1 and a free port, over a fresh SQLite file, and clients
/// registered as the Backoffice's ServiceConfiguration registers them.
/// </summary>
public sealed class ApiServerFixture : IAsyncLifetime
{
    /// <summary>
    /// Unique per fixture instance, a GUID without hyphens, so two fixtures never share a database
    /// file or updates folder.
    /// </summary>
    public string Directory { get; } = Path.Combine(Path.GetTempPath(), "apiserver-" + Guid.NewGuid().ToString("N"));
    public int Port { get; } = FreePort();
    public const string AdminPassword = "admin-segredo";
    private WebApplication? _app;
    private readonly List<ServiceProvider> _clients = [];

    /// <summary>
    /// Binding a listener to port 0 lets the operating system assign a free loopback port; the port
    /// is read from the endpoint and the listener is stopped so the server can bind that port.
    /// </summary>
    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public async Task StartAsync()
    {
        // The updates folder exists before the server is created with its path.
        System.IO.Directory.CreateDirectory(Path.Combine(Directory, "Updates"));
        // Settings are passed as command-line style arguments in the ApiServer section, e.g.
        // --ApiServer:Port=51234.
        _app = ApiServerApp.Create([
            "--ApiServer:Host=127.0.0.1", $"--ApiServer:Port={Port}", $"--ApiServer:Database={Path.Combine(Directory, "Api.db")}",
            $"--ApiServer:UpdatesDirectory={Path.Combine(Directory, "Updates")}", "--ApiServer:Version=2.1.0", $"--ApiServer:AdminPassword={AdminPassword}"]);
        await _app.StartAsync();
    }

    public async Task StopAsync()
    {
        // Stopping can be called more than once: before StartAsync, or after an earlier stop that
        // cleared _app, it does nothing.
        if (_app is null) return;
        await _app.StopAsync();
        await _app.DisposeAsync();
        _app = null;
    }

    /// <summary>A program's services, connected to this server.</summary>
    public async Task<ServiceProvider> ConnectAsync(Guid? terminalId = null)
    {
        var services = new ServiceCollection();
        services.AddSingleton<IEntityEventStore, EntityEventStore>();
        services.AddSingleton<IApiClient, ApiClient>();
        services.AddSingleton<IApiHubClient, ApiHubClient>();
        services.AddTransient<ApiReleaseService>();
        services.AddTransient<ApiHubService>();
        services.AddTransient<IAuthService, ApiAuthService>();
        services.AddTransient<ApiUserService>();
        services.AddTransient<ICustomerService, ApiCustomerService>();
        services.AddTransient<IInventoryService, ApiInventoryService>();
        // Each call builds its own container, so every connected program gets its own singleton
        // ApiClient, hub client and event store; the provider is kept for disposal in
        // DisposeAsync.
        var provider = services.BuildServiceProvider();
        _clients.Add(provider);
        var client = provider.GetRequiredService<IApiClient>();
        await client.InitAsync("127.0.0.1", Port, terminalId);
        // A failed connection fails the test here rather than later, inside a service call.
        Assert.True(await client.TryConnectAsync());
        return provider;
    }

    /// <summary>An Api service of a connected program, built as its ServiceConfiguration builds it.</summary>
    public static T Service<T>(IServiceProvider client) => ActivatorUtilities.CreateInstance<T>(client);

    /// <summary>Saves an entity on the server as the Backoffice does, through the Api services.</summary>
    public async Task<T> OnServer<T>(T entity) where T : BaseDBEntity
    {
        // Each call opens a separate connection that plays the part of the Backoffice program.
        var office = await ConnectAsync();
        return (await new ApiBaseEntityService<T>(office.GetRequiredService<IApiClient>(), office.GetRequiredService<IEntityEventStore>()).AddAsync(entity))!;
    }

    /// <summary>The server's own services, for what the test sets up on its side.</summary>
    public IServiceProvider ServerServices => _app!.Services;

    public Task InitializeAsync() => StartAsync();

    public async Task DisposeAsync()
    {
        // Clients are disposed before the server stops.
        foreach (var client in _clients) await client.DisposeAsync();
        await StopAsync();
        // Pooled SQLite connections can keep Api.db open; clearing them before the recursive
        // delete releases the file.
        SqliteConnection.ClearAllPools();
        System.IO.Directory.Delete(Directory, true);
    }
}
