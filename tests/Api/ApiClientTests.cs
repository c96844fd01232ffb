using Microsoft.Extensions.DependencyInjection;
using NuGet.Versioning;
using Shared.Client.Interfaces;
using Shared.Client.Network;
using Shared.Client.Services;
using Shared.Events;
using Shared.Events.Interfaces;
using Xunit;

namespace Tests.Api;

public class ApiClientTests : IClassFixture<ApiServerFixture>
{
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);
    private readonly ApiServerFixture _server;

    public ApiClientTests(ApiServerFixture server) => _server = server;

    [Fact]
    public async Task Client_connects_and_reads_the_server_version()
    {
        var client = (await _server.ConnectAsync()).GetRequiredService<IApiClient>();

        Assert.True(client.IsConnected);
        Assert.Equal(SemanticVersion.Parse("2.1.0"), await client.Hub.Release_GetServerVersionAsync());
    }

    [Fact]
    public void Version_written_as_an_object_reads_back()
    {
        var options = Shared.Common.Network.ApiJsonOptions.Configure(new System.Text.Json.JsonSerializerOptions());

        Assert.Equal(SemanticVersion.Parse("1.30.2"), System.Text.Json.JsonSerializer.Deserialize<SemanticVersion>("{\"version\":\"1.30.2\"}", options));
    }

    [Fact]
    public async Task Update_package_downloads_in_chunks_and_matches_the_server_file()
    {
        var package = Path.Combine(_server.Directory, "Updates", "BarnEntry-2.1.0-full.nupkg");
        var bytes = new byte[150_000];
        Random.Shared.NextBytes(bytes);
        await File.WriteAllBytesAsync(package, bytes);
        var releases = (await _server.ConnectAsync()).GetRequiredService<ApiReleaseService>();
        var reported = new List<int>();

        var path = await releases.DownloadApplicationUpdate(new SyncProgress(reported.Add), CancellationToken.None);

        Assert.NotNull(path);
        Assert.Equal(bytes, await File.ReadAllBytesAsync(path));
        Assert.Equal(100, reported.Last());
        Assert.True(reported.Count > 1);
    }

    [Fact]
    public async Task Connected_terminal_shows_in_the_hub_service_list()
    {
        var office = await _server.ConnectAsync();
        var heard = new TaskCompletionSource<Guid?>();
        office.GetRequiredService<IEntityEventStore>().RegisterHandler<TerminalConnectedEvent>(e => heard.TrySetResult(e.Terminal.Id));
        var terminalId = Guid.NewGuid();
        await _server.ConnectAsync(terminalId);

        var ids = await office.GetRequiredService<ApiHubService>().GetConnectedTerminalIdsAsync();

        Assert.Contains(terminalId, ids);
        Assert.Equal(terminalId, await heard.Task.WaitAsync(Timeout));
    }

    [Fact]
    public async Task Dropped_connection_reports_Disconnected_and_reconnects_when_the_server_is_back()
    {
        var server = new ApiServerFixture();
        await server.StartAsync();
        try
        {
            var client = (ApiClient)(await server.ConnectAsync()).GetRequiredService<IApiClient>();
            client.ReconnectionDelay = TimeSpan.FromMilliseconds(100);
            var disconnected = new TaskCompletionSource();
            var reconnected = new TaskCompletionSource();
            client.Disconnected += () => { disconnected.TrySetResult(); return Task.CompletedTask; };
            client.Connected += () => { reconnected.TrySetResult(); return Task.CompletedTask; };

            await server.StopAsync();
            await disconnected.Task.WaitAsync(Timeout);
            Assert.False(client.IsConnected);

            await server.StartAsync();
            await reconnected.Task.WaitAsync(Timeout);
            Assert.True(client.IsConnected);
        }
        finally
        {
            await server.DisposeAsync();
        }
    }

    private sealed class SyncProgress(Action<int> report) : IProgress<int>
    {
        public void Report(int value) => report(value);
    }
}
