using Shared.Client.Interfaces;

namespace Shared.Client.Services;

/// <summary>The name the Backoffice registers InventoryService under.</summary>
public class ApiInventoryService(IApiClient apiClient) : InventoryService(apiClient);
