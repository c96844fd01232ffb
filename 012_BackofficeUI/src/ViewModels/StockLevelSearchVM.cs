/*
 * Backs a stock-level picker: the constructor loads stock levels matching the injected filter into
 * an observable list, and the Cancel and GridDoubleClick commands end the dialog by raising
 * RequestClose with a success flag and the chosen row.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System;
using Shared.Data.Models;
using Shared.Interfaces;
using Shared.Data.Filters;

namespace Backoffice.UI.ViewModels;

// NOTE: This VM is intentionally not robost or validated, it is only used for a search modal.
public partial class StockLevelSearchVM : ObservableObject
{
    private readonly IInventoryService _inventoryService;
    private readonly ILocationService _locationService;
    private readonly InventoryFilter _filter;
    public event Action<bool, StockLevel> RequestClose;

    public ObservableCollection<StockLevel> StockLevels { get; } = new();
    [ObservableProperty] private String searchQuery = string.Empty;
    [ObservableProperty] private StockLevel selectedItem;

    public StockLevelSearchVM(
        IInventoryService inventoryService,
        ILocationService locationService,
        InventoryFilter filter)
    {
        _inventoryService = inventoryService;
        _locationService = locationService;
        _filter = filter;

        // The load starts without being awaited, so the constructor returns before any rows arrive
        // and the list fills in later.
        LoadDataAsync();
    }

    private async Task LoadDataAsync()
    {
        await RefreshStockLevels();
    }

    private async Task RefreshStockLevels()
    {
        var stockList = await _inventoryService.GetStockLevelsAsync(_filter);
        // Clearing first means each refresh replaces the rows instead of appending to them.
        StockLevels.Clear();
        foreach (var stockLevel in stockList)
        {
            StockLevels.Add(stockLevel);
        }
    }

    [RelayCommand]
    public async Task Cancel()
    {
        // Passing false and null tells the listener that nothing was picked; with no subscriber
        // the call does nothing.
        RequestClose?.Invoke(false, null);
        await Task.CompletedTask;
    }

    [RelayCommand]
    public async Task GridDoubleClick(StockLevel selectedItem)
    {
        // The result is the command parameter, not the SelectedItem property.
        RequestClose?.Invoke(true, selectedItem);
        await Task.CompletedTask;
    }
}
