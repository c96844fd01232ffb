/*
 * Shows the stock levels of one lot. The constructor stores the lot, resolves the inventory
 * service from the service locator and starts a query filtered by the lot's product id and code.
 * It does not wait for the result. Close raises RequestClose so the hosting view can close itself.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Data.Models;
using Shared.DI.Infrastructure;
using Shared.Interfaces;

namespace Backoffice.UI.ViewModels;

public partial class LotDetailVM : ObservableObject
{
    private readonly Lot _lot;
    private readonly IInventoryService _inventoryService;

    public event Action? RequestClose;

    [ObservableProperty]
    public string name = "";

    [ObservableProperty]
    protected List<StockLevel> stockLevels = [];

    public LotDetailVM(Lot lot)
    {
        _lot = lot;
        _inventoryService = ServiceLocator.GetRequiredService<IInventoryService>();

        InitializeAsync().ConfigureAwait(false);
    }

    private async Task InitializeAsync()
    {
        var filter = new InventoryFilter
        {
            ProductId = _lot.ProductId,
            LotCode = _lot.Code
        };

        var stockLevels = await _inventoryService.GetStockLevelsAsync(filter);
        // Assigning the property raises its change notification, so the view fills in once the
        // query finishes.
        StockLevels = stockLevels;

        await Task.CompletedTask;
    }

    [RelayCommand]
    private void Close()
    {
        RequestClose?.Invoke();
    }
}
