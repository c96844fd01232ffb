using Microsoft.AspNetCore.SignalR.Client;
using NuGet.Versioning;
using Shared.Common.Network;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Data.Models;

namespace Shared.Client.Network;

/// <summary>
/// The server's hub as the programs call it, one method per hub call. Service_CallAsync runs a
/// member of a service interface (Shared.Interfaces.I{service}Service) on the server, so the Api
/// services forward their calls through it; the named calls below are the ones the programs
/// make on the hub itself.
/// </summary>
public partial class ApiHub
{
    private readonly Func<HubConnection?> _connection;

    public ApiHub(Func<HubConnection?> connection)
    {
        _connection = connection;
    }

    private HubConnection Connection => _connection() ?? throw new InvalidOperationException("Ligação ao servidor não inicializada.");

    public async Task<TResult> Service_CallAsync<TResult>(string service, string method, params object?[] args)
    {
        return await Connection.InvokeAsync<TResult>("Service_Call", service, method, args);
    }

    public async Task<SemanticVersion> Release_GetServerVersionAsync()
    {
        return await Connection.InvokeAsync<SemanticVersion>("Release_GetServerVersion");
    }

    public async Task<SemanticVersion?> Release_CheckForServerUpdatesAsync()
    {
        return await Connection.InvokeAsync<SemanticVersion?>("Release_CheckForServerUpdates");
    }

    public async Task Release_ApplyServerUpdateAsync(SemanticVersion version)
    {
        await Connection.InvokeAsync("Release_ApplyServerUpdate", version);
    }

    /// <summary>The update package, streamed in chunks.</summary>
    public IAsyncEnumerable<FileChunkResponse> Release_DownloadApplicationUpdate(CancellationToken cancellationToken)
    {
        return Connection.StreamAsync<FileChunkResponse>("Release_DownloadApplicationUpdate", cancellationToken);
    }

    public async Task<List<Guid>> Hub_GetConnectedTerminalIdsAsync()
    {
        return await Connection.InvokeAsync<List<Guid>>("Hub_GetConnectedTerminalIds");
    }

    public Task<Terminal?> Terminal_UpdateAsync(Terminal terminal) => Service_CallAsync<Terminal?>("Terminal", "UpdateAsync", terminal);

    public Task<List<RawStockLevel>> Inventory_GetRawStockLevelsAsync(InventoryFilter? filter) => Service_CallAsync<List<RawStockLevel>>("Inventory", "GetRawStockLevelsAsync", filter);

    public Task<List<StockLevel>> Inventory_GetStockLevelsAsync(InventoryFilter? filter) => Service_CallAsync<List<StockLevel>>("Inventory", "GetStockLevelsAsync", filter);

    public Task<List<HandlingUnit>> Inventory_GetHandlingUnitsInLocationAsync(Guid locationId, Guid? productTypeId, string[]? includes) => Service_CallAsync<List<HandlingUnit>>("Inventory", "GetHandlingUnitsInLocationAsync", locationId, productTypeId, includes);

    public Task<List<StockMovement>> Inventory_GetStockHistoryAsync(Guid productId, InventoryFilter? filter) => Service_CallAsync<List<StockMovement>>("Inventory", "GetStockHistoryAsync", productId, filter);

    public Task<StockBalance> Inventory_GetStockBalanceAsync(Guid productId) => Service_CallAsync<StockBalance>("Inventory", "GetStockBalanceAsync", productId);

    /// <summary>A dictionary keyed by a tuple has no JSON form, so its entries travel as a list.</summary>
    public async Task<Dictionary<(Guid ProductId, Guid? PackagingId), double>> Inventory_GetCurrentStockForProductsAndPackagingsAsync(List<Guid> productIds)
    {
        var entries = await Connection.InvokeAsync<List<(Guid ProductId, Guid? PackagingId, double Quantity)>>("Inventory_GetCurrentStockForProductsAndPackagings", productIds);
        return entries.ToDictionary(e => (e.ProductId, e.PackagingId), e => e.Quantity);
    }

    public Task<Dictionary<Guid, double>> Inventory_GetCurrentStockForProductsAsync(List<Guid> productIds) => Service_CallAsync<Dictionary<Guid, double>>("Inventory", "GetCurrentStockForProductsAsync", productIds);
}
