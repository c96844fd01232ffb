/*
 * Shows stock levels filtered by location, product and lot code, with a list of locations that
 * have stock to choose from. At startup the locations load before the stock levels, so the stock
 * query reads a selection that matches the new location list. Changing any of the three filters
 * starts a new stock query through the generated property-change hooks. A version counter makes
 * sure only the newest query's result reaches StockLevels.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Data.Models;
using Shared.Interfaces;
using Shared.Wpf.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Interfaces;
using Backoffice.UI.Views;
using Shared.Client.Enums;
using Shared.Events.Interfaces;
using Shared.Events;

namespace Backoffice.UI.ViewModels;

public partial class StockLevelIndexVM : ObservableObject
{
    private readonly IInventoryService _inventoryService;
    private readonly ILocationService _locationService;
    [ObservableProperty] private Location selectedLocation;
    [ObservableProperty] private Product selectedProduct;
    [ObservableProperty] private string lotCode = string.Empty;
    public ObservableCollection<StockLevel> StockLevels { get; } = new();
    public ObservableCollection<Location> Locations { get; set; } = new();
    [ObservableProperty] private StockLevel selectedItem;
    /// <summary>
    /// Incremented at the start of each stock query and compared again when the query returns.
    /// </summary>
    private int _stockLevelsVersion;
    
    public StockLevelIndexVM(
       IInventoryService inventoryService,
       ILocationService locationService)
    {
        _inventoryService = inventoryService;
        _locationService = locationService;
        // Started without being awaited, so the constructor returns before locations or stock
        // levels are loaded.
        InitializeAsync();
    }

    private async Task InitializeAsync()
    {
        await RefreshData();
        await RefreshStockLevels();
    }

    protected async Task RefreshData()
    {
           // With a single task, this waits exactly as awaiting RefreshLocations directly would.
           await Task.WhenAll(
                RefreshLocations()
            );
    }

    protected async Task RefreshLocations()
    {
        var locations = new List<Location>();
        locations = await _locationService.GetAllAsync(new Shared.Data.Filters.LocationFilter
        {
            HasStock = true
        });

        // The TaskCompletionSource lets the method await the update whether it runs inline or
        // through Dispatcher.Invoke, and it carries any exception from the update back to the
        // caller.
        var tcs = new TaskCompletionSource<bool>();

        Action updateAction = () =>
        {
            try
            {
                // The selection is remembered by Id because Clear empties the list, and the new
                // entries are matched by Id, not by reference.
                Guid? selectedLocationId = null;
                if (SelectedLocation != null)
                {
                    selectedLocationId = SelectedLocation.Id;
                }

                Locations.Clear();

                foreach (var item in locations)
                {
                    Locations.Add(item);
                }

                // Clearing and then restoring the selection can fire the change hook twice. For
                // example, with A selected, null starts query 1 and the matched A starts query 2,
                // which drops query 1's result. If no entry matches, the selection stays null.
                SelectedLocation = null;
                if (selectedLocationId != null)
                {
                    SelectedLocation = Locations.FirstOrDefault(p => p.Id == selectedLocationId);
                }
                tcs.SetResult(true);
            }
            catch (Exception ex)
            {
                tcs.SetException(ex);
            }
        };

        // CheckAccess runs the update inline on the UI thread; from any other thread Invoke runs
        // it synchronously on the dispatcher.
        if (Application.Current.Dispatcher.CheckAccess())
        {
            updateAction();
        }
        else
        {
            Application.Current.Dispatcher.Invoke(updateAction);
        }

        await tcs.Task;
    }

    private async Task RefreshStockLevels()
    {
        // If the location changes twice quickly, the queries get versions 1 and 2; when query 1
        // returns, the counter reads 2 and its items are discarded.
        var version = ++_stockLevelsVersion;
        // A null Id is sent when nothing is selected, and LotCode is sent even when it is empty.
        List<StockLevel> items = await _inventoryService.GetStockLevelsAsync(new InventoryFilter
        {
            LocationId = SelectedLocation?.Id,
            ProductId = SelectedProduct?.Id,
            LotCode = LotCode
        });

        if (version != _stockLevelsVersion)
        {
            return;
        }

        // StockLevels is changed right after the await, with no dispatcher call.
        StockLevels.Clear();
        foreach (var item in items)
        {
            StockLevels.Add(item);
        }
    }

    /// <summary>
    /// Each filter change starts a reload; a reload superseded by a later one discards its
    /// result.
    /// </summary>
    async partial void OnSelectedLocationChanged(Location oldValue, Location newValue)
    {
        await RefreshStockLevels();
    }

    async partial void OnSelectedProductChanged(Product oldValue, Product newValue)
    {
        await RefreshStockLevels();
    }

    async partial void OnLotCodeChanged(string oldValue, string newValue)
    {
        await RefreshStockLevels();
    }
}
