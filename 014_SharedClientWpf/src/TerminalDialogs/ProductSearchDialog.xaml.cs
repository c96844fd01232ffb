/*
 * Shows a dialog for picking a product from a paged, searchable list. The constructor resolves
 * services, subscribes to product change events and starts loading the first page. Each command
 * changes CurrentPage or relies on SearchQuery, then calls RefreshDataAsync, which queries the
 * service and replaces Items. Confirm reloads the selected product with the caller's includes and
 * returns it through Result and DialogResult.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DI.Infrastructure;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Shared.Wpf.Components;

namespace Shared.Client.Wpf.TerminalDialogs;

[ObservableObject]
public partial class ProductSearchDialog : TerminalDialog
{
    public ObservableCollection<Product> Items { get; } = new ObservableCollection<Product>();
    [ObservableProperty]
    private int currentPage = 1;
    [ObservableProperty]
    private int totalPages = 1;
    [ObservableProperty]
    private int pageSize = 1000;
    [ObservableProperty]
    private string searchQuery = string.Empty;
    private readonly IProductService _productService;
    private readonly IEntityEventStore _entityEventStore;
    private readonly IUIThreadHelper _uiThreadHelper;

    public Product Result;
    private ProductFilter? _productFilter;
    private string[] _includes;
    private bool _isClosed;
    [ObservableProperty]
    private Product selectedItem;

    public ProductSearchDialog(ProductFilter? productFilter = null, string[] includes = null)
    {
        DataContext = this;
        _productService = ServiceLocator.GetRequiredService<IProductService>();
        _entityEventStore = ServiceLocator.GetRequiredService<IEntityEventStore>();
        _uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();
        _productFilter = productFilter;
        _includes = includes;
        InitializeComponent();
        // While the dialog is open, any product change anywhere reloads the current page with the current query and filter.
        var weakSelf = new WeakReference<ProductSearchDialog>(this);
        _entityEventStore.RegisterHandler<EntityChangedEvent<Product>>((x) =>
        {
            if (weakSelf.TryGetTarget(out var self) && !self._isClosed)
            {
                self.RefreshDataAsync();
            }
        });
        Closed += (s, e) => _isClosed = true;
        // This call is not awaited, so the constructor returns before the first page arrives.
        RefreshDataAsync();
    }

    private async Task RefreshDataAsync()
    {
        await _uiThreadHelper.RunOnUIThreadAsync(async () =>
        {
            // The list always loads UOM. The includes passed to the constructor are used only when
            // Confirm reloads the chosen product.
            var includes = new string[] { "UOM" };
            var paginatedResult = await _productService.GetPaginatedAsync(CurrentPage, PageSize, SearchQuery, _productFilter,includes);
            Items.Clear();
            // The page numbers come from the service's result rather than the requested ones, so
            // the pager shows whatever page the service actually returned.
            CurrentPage = paginatedResult.CurrentPage;
            TotalPages = paginatedResult.TotalPages;
            foreach (var item in paginatedResult.Items)
            {
                Items.Add(item);
            }
        });
    }

    [RelayCommand]
    public void Cancel()
    {
        Close();
    }

    [RelayCommand]
    private async Task Confirm()
    {
        // A selection without an Id is ignored. If the reload finds nothing, the dialog stays open
        // and Result stays unset.
        if (SelectedItem == null || !SelectedItem.Id.HasValue)
        {
            return;
        }
        var product =await _productService.FindByIdAsync(SelectedItem.Id.Value,_includes);
        if (product == null)
        {
            return;
        }
        this.DialogResult = true;
        Result = product;
        Close();
    }

    [RelayCommand]
    public async Task GoFirst()
    {
        CurrentPage = 1;
        await RefreshDataAsync();
    }

    [RelayCommand]
    public async Task GoLast()
    {
        // -1 is sent to the service as the requested page. The page shown afterwards is whatever
        // page it reports.
        CurrentPage = -1;
        await RefreshDataAsync();
    }

    [RelayCommand]
    public async Task GoPrevious()
    {
        // Nothing here checks bounds. From page 1 this requests page 0, and the service's result
        // decides the page that is shown.
        CurrentPage--;
        await RefreshDataAsync();
    }

    [RelayCommand]
    public async Task GoNext()
    {
        CurrentPage++;
        await RefreshDataAsync();
    }

    [RelayCommand]
    public async Task GoPage(object page)
    {
        // The cast throws InvalidCastException unless the command parameter is a boxed int. A
        // string parameter from XAML, for example, fails here.
        CurrentPage = (int)page;
        await RefreshDataAsync();
    }

    [RelayCommand]
    public async Task Refresh()
    {
        await RefreshDataAsync();
    }
    [RelayCommand]
    public void GridDoubleClick(Product selectedProduct)
    {

    }
    [RelayCommand]
    public async Task Search()
    {
        // The current page is kept, so a new query typed while on page 5 still requests page 5.
        await RefreshDataAsync();
    }
}
