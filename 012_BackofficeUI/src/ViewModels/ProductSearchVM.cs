/*
 * A paged product picker: each load asks the product service for one page using the current page,
 * page size, search text and the filter and includes given to the constructor, then replaces Items
 * and takes CurrentPage and TotalPages from the result. Paging and search commands set the page or
 * rely on the bound query, then reload. Confirm and Cancel report the outcome through
 * RequestClose. Product change events from the event store reload the list on the UI dispatcher
 * until RequestClose has been raised.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Common;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DI.Infrastructure;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using System.Collections.ObjectModel;
using System.Windows;

namespace Backoffice.UI.ViewModels;

public partial class ProductSearchVM : ObservableObject
{
    private readonly IProductService _productService = ServiceLocator.GetRequiredService<IProductService>();
    private readonly IEntityEventStore _entityEventStore = ServiceLocator.GetRequiredService<IEntityEventStore>();
    private readonly ProductFilter? _filter;
    private readonly string[] _includes = [];
    public ObservableCollection<Product> Items { get; } = [];

    [ObservableProperty]
    private int currentPage = 1;

    [ObservableProperty]
    private int totalPages = 1;

    [ObservableProperty]
    private int pageSize = 1000;

    [ObservableProperty]
    private string searchQuery = string.Empty;

    [ObservableProperty]
    private Product? selectedItem;
    public Action<bool, Product?>? RequestClose;

    public ProductSearchVM(ProductFilter? filter = null, string[]? includes = null)
    {
        _filter = filter;
        _includes = includes ?? [];

        // The handler holds the view model only weakly and does nothing once it has asked to close.
        var weakSelf = new WeakReference<ProductSearchVM>(this);
        var closed = false;
        // This subscriber is added before any view can attach its own, so the flag is set whenever
        // either command raises RequestClose.
        RequestClose += (_, _) => closed = true;
        _entityEventStore.RegisterHandler<EntityChangedEvent<Product>>(_ =>
        {
            if (closed || !weakSelf.TryGetTarget(out var self))
            {
                return;
            }
            Application.Current.Dispatcher.BeginInvoke(async () =>
            {
                await self.LoadDataAsync();
            });
        });

        // The constructor blocks until the first page has loaded, so Items is already filled when
        // the view model is returned.
        Task.Run(async () => await LoadDataAsync()).Wait();
    }

    private async Task LoadDataAsync()
    {
        var result = await _productService.GetPaginatedAsync(CurrentPage, PageSize, SearchQuery, _filter, _includes);
        // Items is cleared only after the service call returns, so a call that throws leaves the
        // previous page on screen.
        Items.Clear();
        CurrentPage = result.CurrentPage;
        TotalPages = result.TotalPages;
        foreach (var item in result.Items) Items.Add(item);
    }

    [RelayCommand]
    public async Task Cancel()
    {
        RequestClose?.Invoke(false, null);
        await Task.CompletedTask;
    }

    [RelayCommand]
    public async Task Confirm()
    {
        // Without a selection nothing is raised and the dialog stays open.
        if (SelectedItem == null) return;
        RequestClose?.Invoke(true, SelectedItem);
        await Task.CompletedTask;
    }

    [RelayCommand]
    public async Task GoFirst()
    {
        CurrentPage = 1;
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GoLast()
    {
        // The page actually shown is the one the service returns in its result, not this requested
        // value.
        CurrentPage = -1;
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GoPrevious()
    {
        CurrentPage--;
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GoNext()
    {
        CurrentPage++;
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GoPage(object page)
    {
        CurrentPage = (int)page;
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task Refresh()
    {
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GridDoubleClick(Product selectedProduct)
    {
        // The passed product is not used; confirmation always uses SelectedItem.
        await Confirm();
    }

    [RelayCommand]
    public async Task Search()
    {
        await LoadDataAsync();
    }
}
