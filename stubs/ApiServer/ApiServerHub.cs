using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.SignalR.Protocol;
using Microsoft.Extensions.Options;
using NuGet.Versioning;
using Shared.Common.Network;
using Shared.Data.Entities;
using Shared.Interfaces;

namespace ApiServer;

/// <summary>
/// Stands in for the API server's hub: only the calls the client code (Shared.Client.Network.ApiHub)
/// makes. Service calls run on the project's DB services; after a save or delete the entity
/// callbacks go to the other connected clients.
/// </summary>
public partial class ApiServerHub : Hub
{
    private const int ChunkSize = 64 * 1024;
    private readonly IServiceProvider _services;
    private readonly ConnectedTerminals _terminals;
    private readonly ReleaseStore _releases;
    private readonly JsonSerializerOptions _json;

    public ApiServerHub(IServiceProvider services, ConnectedTerminals terminals, ReleaseStore releases, IOptions<JsonHubProtocolOptions> json)
    {
        _services = services;
        _terminals = terminals;
        _releases = releases;
        _json = json.Value.PayloadSerializerOptions;
    }

    public override async Task OnConnectedAsync()
    {
        if (Guid.TryParse(Context.GetHttpContext()?.Request.Query["terminalId"], out var terminalId))
        {
            _terminals.Add(Context.ConnectionId, terminalId);
            await Clients.Others.SendAsync("Terminal_Connected", await FindTerminal(terminalId));
        }
        await base.OnConnectedAsync();
    }

    public override async Task OnDisconnectedAsync(Exception? exception)
    {
        if (_terminals.Remove(Context.ConnectionId) is Guid terminalId)
        {
            await Clients.Others.SendAsync("Terminal_Disconnected", await FindTerminal(terminalId));
        }
        await base.OnDisconnectedAsync(exception);
    }

    private async Task<Terminal> FindTerminal(Guid id)
    {
        var service = Contract("Terminal") is Type contract ? _services.GetService(contract) : null;
        var find = service?.GetType().GetMethod("FindByIdAsync", [typeof(Guid), typeof(string[])]);
        return (find is null ? null : await (Task<Terminal?>)find.Invoke(service, [id, null])!) ?? new Terminal { Id = id };
    }

    private static Type? Contract(string service) => typeof(BaseDBEntity).Assembly.GetType($"Shared.Interfaces.I{service}Service");

    public List<Guid> Hub_GetConnectedTerminalIds() => _terminals.TerminalIds;

    /// <summary>
    /// Runs a member of Shared.Interfaces.I{service}Service (on the DB service registered for it)
    /// with the given arguments, matched by name and count.
    /// </summary>
    public async Task<object?> Service_Call(string service, string method, JsonElement[] args)
    {
        var contract = Contract(service) ?? throw new HubException($"Serviço desconhecido: {service}");
        var target = _services.GetRequiredService(contract);
        var member = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length)
            ?? throw new HubException($"Método desconhecido: {service}.{method}");
        var parameters = member.GetParameters();
        var values = args.Select((a, i) => a.Deserialize(parameters[i].ParameterType, _json)).ToArray();
        var created = values.FirstOrDefault() is BaseDBEntity { Id: null };

        var task = (Task)member.Invoke(target, values)!;
        try
        {
            await task;
        }
        catch (Exception ex)
        {
            // The service's own message (Documento inválido: ...) reaches the program as it is.
            throw new HubException(ex.Message, ex);
        }
        var result = member.ReturnType.IsGenericType ? task.GetType().GetProperty("Result")!.GetValue(task) : null;

        if (method.StartsWith("Delete") && values.FirstOrDefault() is BaseDBEntity deleted)
            await Clients.Others.SendAsync($"{service}_Deleted", deleted);
        else if (method is "SaveManyAsync" && result is ValueTuple<int, int> counts)
            await Clients.Others.SendAsync($"{Plural(service)}_Changed", counts.Item1, counts.Item2, 0);
        else if ((method.StartsWith("Save") || method.StartsWith("Add") || method.StartsWith("Update")) && result is BaseDBEntity saved)
            await Clients.Others.SendAsync($"{service}_{(created ? "Created" : "Updated")}", saved);
        return result;
    }

    public async Task<List<(Guid ProductId, Guid? PackagingId, double Quantity)>> Inventory_GetCurrentStockForProductsAndPackagings(List<Guid> productIds)
    {
        var stock = await _services.GetRequiredService<IInventoryService>().GetCurrentStockForProductsAndPackagingsAsync(productIds);
        return stock.Select(s => (s.Key.ProductId, s.Key.PackagingId, s.Value)).ToList();
    }

    private static string Plural(string name) => name.EndsWith('y') ? name[..^1] + "ies" : name + "s";

    public SemanticVersion Release_GetServerVersion() => _releases.Version;

    /// <summary>The newest package's version, when it is newer than the one reported.</summary>
    public SemanticVersion? Release_CheckForServerUpdates()
    {
        var newest = _releases.Packages().Select(p => p.Version).LastOrDefault();
        return newest is not null && newest > _releases.Version ? newest : null;
    }

    /// <summary>Reports the given version from now on, so the clients fetch its package.</summary>
    public void Release_ApplyServerUpdate(SemanticVersion version)
    {
        if (!_releases.Packages().Any(p => p.Version == version)) throw new HubException($"Versão {version} não encontrada.");
        _releases.Version = version;
    }

    public async IAsyncEnumerable<FileChunkResponse> Release_DownloadApplicationUpdate([EnumeratorCancellation] CancellationToken cancellationToken)
    {
        var path = _releases.CurrentPackage();
        if (path is null) yield break;

        var checksum = ReleaseStore.Checksum(path);
        await using var file = File.OpenRead(path);
        var buffer = new byte[ChunkSize];
        long processed = 0;
        var first = true;
        do
        {
            var read = await file.ReadAsync(buffer, cancellationToken);
            processed += read;
            yield return new FileChunkResponse
            {
                IsFirst = first,
                IsLast = processed >= file.Length,
                FileName = Path.GetFileName(path),
                TotalBytes = file.Length,
                ProcessedBytes = processed,
                EncodedChunk = Convert.ToBase64String(buffer, 0, read),
                Checksum = checksum
            };
            first = false;
        } while (processed < file.Length);
    }
}
