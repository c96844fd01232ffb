/*
 * Lets a dialog page through the products that match an optional filter and the search text, then
 * returns one chosen product. The constructor resolves its services from ServiceLocator,
 * subscribes to product change events and starts the first load without awaiting it. Each paging
 * command and the search command set CurrentPage and then call RefreshDataAsync, which asks the
 * service for that page and replaces Items. Confirm and Cancel end the dialog through
 * RequestClose.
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

namespace Shared.Client.Wpf.ViewModels
{
    /// <summary>
    /// Pages through the products that match the filter and the search text; Confirm reloads the
    /// chosen product with the caller's includes and hands it back. Follows ProductSearchDialog.
    /// </summary>
    public partial class ProductSearchViewModel : ObservableObject
    {
        private readonly IProductService _productService;
        private readonly IUIThreadHelper _uiThreadHelper;
        /// <summary>
        /// Passed unchanged to every page query; when it is null, only the search text narrows the
        /// list.
        /// </summary>
        private readonly ProductFilter? _filter;
        /// <summary>
        /// Used only by Confirm, because the rows of the list are loaded with just "UOM".
        /// </summary>
        private readonly string[]? _includes;

        /// <summary>
        /// Raised with true and the reloaded product on Confirm, and with false and null on Cancel.
        /// </summary>
        public event Action<bool, Product?>? RequestClose;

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

        public ProductSearchViewModel(ProductFilter? filter = null, string[]? includes = null)
        {
            _productService = ServiceLocator.GetRequiredService<IProductService>();
            _uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();
            _filter = filter;
            _includes = includes;

            // The handler holds the view model only weakly and does nothing once it has asked to
            // close.
            var weakSelf = new WeakReference<ProductSearchViewModel>(this);
            var closed = false;
            // Either outcome of RequestClose stops the change handler from refreshing.
            RequestClose += (_, _) => closed = true;
            ServiceLocator.GetRequiredService<IEntityEventStore>().RegisterHandler<EntityChangedEvent<Product>>(_ =>
            {
                if (!closed && weakSelf.TryGetTarget(out var self))
                {
                    self.RefreshDataAsync();
                }
            });
            _ = RefreshDataAsync();
        }

        public async Task RefreshDataAsync()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                // Items is cleared only after the query returns, so the old page stays visible
                // while the new one loads.
                var result = await _productService.GetPaginatedAsync(CurrentPage, PageSize, SearchQuery, _filter, ["UOM"]);
                Items.Clear();
                // The page numbers come from the result, so GoLast's -1 is replaced here by
                // whatever page number the service reports.
                CurrentPage = result.CurrentPage;
                TotalPages = result.TotalPages;
                foreach (var item in result.Items)
                {
                    Items.Add(item);
                }
            });
        }

        [RelayCommand]
        public async Task Confirm()
        {
            if (SelectedItem?.Id == null)
            {
                return;
            }
            // Reloads the product by id with the caller's includes; if nothing is found, the
            // dialog stays open.
            var product = await _productService.FindByIdAsync(SelectedItem.Id.Value, _includes);
            if (product == null)
            {
                return;
            }
            RequestClose?.Invoke(true, product);
        }

        [RelayCommand]
        public void Cancel() => RequestClose?.Invoke(false, null);

        [RelayCommand]
        public async Task Search()
        {
            // A new query can have fewer pages, so the search restarts at page 1.
            CurrentPage = 1;
            await RefreshDataAsync();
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
            CurrentPage = -1;
            await RefreshDataAsync();
        }

        [RelayCommand]
        public async Task GoPrevious()
        {
            CurrentPage--;
            await RefreshDataAsync();
        }

        [RelayCommand]
        public async Task GoNext()
        {
            CurrentPage++;
            await RefreshDataAsync();
        }
    }
}
