using Backoffice.UI.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Common;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.ImportExport.Services;
using Shared.Interfaces;
using Shared.Wpf.Common;
using System.Collections.ObjectModel;
using System.Windows;

namespace Backoffice.UI.ViewModels
{
    public partial class ProductIndexVM : BaseEntityIndexVM<Product>, IEntityIndexVM<Product>
    {
        /// <summary>
        /// Used as the Owner of every ProductDetailWindow opened by ShowProductDetailWindow, so it
        /// has to be assigned by whoever creates this view model before Add or Edit is run.
        /// </summary>
        public Window Window { get; set; }

        public ObservableCollection<ProductModel> Items { get; }
        public ObservableCollection<DataGridColumnModel> ColumnDefinitions { get; }

        private readonly IActivityStatusService _activityStatusService;
        private readonly IEntityEventStore _entityEventStore;
        private readonly IInventoryService _inventoryService;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly IProductService _productService;
        private readonly IProductTypeService _productTypeService;
        private readonly IUIThreadHelper _uiThreadHelper;

        private List<ActivityStatus> _activityStatus = new();
        private List<ProductType> _productTypes = new();
        /// <summary>
        /// Incremented at the start of each RefreshProducts call. A call whose number no longer
        /// matches when its data arrives throws its result away.
        /// </summary>
        private int _productsVersion;

        [ObservableProperty]
        private List<KeyValuePair<Guid?, string>> productTypeOptions = new();
        [ObservableProperty]
        private Guid? selectedProductTypeId;

        [ObservableProperty]
        private List<KeyValuePair<Guid?, string>> activityStatusOptions = new();
        [ObservableProperty]
        private Guid? selectedActivityStatusId;

        [ObservableProperty]
        private int currentPage = 1;
        [ObservableProperty]
        private int totalPages = 1;
        /// <summary>
        /// Sent as the page size to GetPaginatedAsync on every products load.
        /// </summary>
        [ObservableProperty]
        private int pageSize = 1000;

        [ObservableProperty]
        private string searchQuery = string.Empty;

        public ProductIndexVM(
            IActivityStatusService activityStatusService,
            IEntityEventStore entityEventStore,
            ExportService exportService,
            ImportService importService,
            IInventoryService inventoryService,
            IMessageDialogManager messageDialogManager,
            IProductService productService,
            IProductTypeService productTypeService,
            IUIThreadHelper uiThreadHelper) : base(entityEventStore, exportService, importService, messageDialogManager)
        {
            _activityStatusService = activityStatusService;
            _entityEventStore = entityEventStore;
            _inventoryService = inventoryService;
            _messageDialogManager = messageDialogManager;
            _productService = productService;
            _productTypeService = productTypeService;
            _uiThreadHelper = uiThreadHelper;

            Items = new ObservableCollection<ProductModel>();

            // Bindings are property paths on ProductModel. CurrentStock is not read from the
            // product but filled in from the inventory service during RefreshProducts.
            ColumnDefinitions = new ObservableCollection<DataGridColumnModel>
            {
                new TextDataGridColumnModel { Header = "Referencia", Width = "200", Binding = "Reference" },
                new TextDataGridColumnModel { Header = "Nome", Width = "*", Binding = "Name" },
                new TextDataGridColumnModel { Header = "Tipo", Width = "150", Binding = "ProductType.Name" },
                new TextDataGridColumnModel { Header = "Unidade", Width = "150", Binding = "UOM.Name" },
                new TextDataGridColumnModel { Header = "Stock Atual", Width = "75", Binding = "CurrentStock" },
                new TextDataGridColumnModel { Header = "Estado", Width = "55", Binding = "ActivityStatus.Description" },
            };

            // Every EntityChangedEvent<Product> reloads the current page with the current filters
            // and search. That includes saves made from ProductDetailWindow, which is why Add and
            // Edit do not refresh after the dialog closes. The handler holds the view model only
            // weakly, so a closed one can be freed.
            var weakSelf = new WeakReference<ProductIndexVM>(this);
            _entityEventStore.RegisterHandler<EntityChangedEvent<Product>>(evt =>
            {
                if (weakSelf.TryGetTarget(out var self))
                {
                    self.RefreshProducts();
                }
            });

            // Not awaited, since a constructor cannot await, so the first load runs in the
            // background and the grid fills when it finishes.
            LoadDataAsync();
        }

        private async Task LoadDataAsync()
        {
            // The three loads run side by side. The products query only reads the selected ids,
            // not the lookup lists, so it does not have to wait for them.
            await Task.WhenAll(RefreshActivityStatus(), RefreshProductTypes(), RefreshProducts());
        }

        private async Task RefreshActivityStatus()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                _activityStatus = await _activityStatusService.GetAllAsync();
                // The null key comes first and stands for no filter. Picking it sets
                // SelectedActivityStatusId to null, which leaves ActivityStatusId unset in the
                // ProductFilter.
                var res = new List<KeyValuePair<Guid?, string>>() { new(null, "Todos") };
                res.AddRange(_activityStatus.Select(status => new KeyValuePair<Guid?, string>(status.Id, status.Description)));
                ActivityStatusOptions = res;
            });
        }

        private async Task RefreshProductTypes()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                _productTypes = await _productTypeService.GetAllAsync();
                var res = new List<KeyValuePair<Guid?, string>>() { new(null, "Todos") };
                res.AddRange(_productTypes.Select(pt => new KeyValuePair<Guid?, string>(pt.Id, pt.Name)));
                ProductTypeOptions = res;
            });
        }

        private async Task RefreshProducts()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                // Taken before any await, so overlapping calls get increasing numbers in the order
                // they start.
                var version = ++_productsVersion;
                var includes = new[] { nameof(Product.ProductType), nameof(Product.Category), nameof(Product.UOM), nameof(Product.ActivityStatus) };
                var filters = new ProductFilter
                {
                    ActivityStatusId = SelectedActivityStatusId,
                    ProductTypeIds = SelectedProductTypeId is not null ? new(1) { SelectedProductTypeId.Value } : null,
                };
                var paginatedResults = await _productService.GetPaginatedAsync(CurrentPage, PageSize, SearchQuery, filters, includes);

                // Assumes every returned product has an Id. The ids of just this page are
                // collected so stock is fetched in a single call.
                var productIds = paginatedResults.Items.Select(p => p.Id!.Value).ToList();

                var currentStocks = await _inventoryService.GetCurrentStockForProductsAsync(productIds);

                // Example: call A takes version 1, the user changes a filter, and call B takes
                // version 2. When A resumes, 1 != 2, so it returns without touching Items and B's
                // page wins.
                if (version != _productsVersion)
                {
                    return;
                }

                Items.Clear();

                // The page numbers come from the service result, so a requested value such as -1
                // from GoLast, or one pushed out of range by GoNext or GoPrevious, is replaced by
                // the page the service reports.
                CurrentPage = paginatedResults.CurrentPage;
                TotalPages = paginatedResults.TotalPages;

                foreach (var item in paginatedResults.Items)
                {
                    var productModel = new ProductModel(item);
                    // A product with no entry in the stock dictionary keeps ProductModel's default
                    // CurrentStock.
                    if (currentStocks.TryGetValue(productModel.Id!.Value, out var currentStock))
                        productModel.CurrentStock = currentStock;
                    Items.Add(productModel);
                }
            });
        }

        protected void ShowProductDetailWindow(Guid? productId = null)
        {
            var window = new ProductDetailWindow(productId)
            {
                Owner = this.Window
            };

            // Modal: blocks until the dialog closes.
            window.ShowDialog();
        }

        /// <summary>
        /// Changing the selection re-queries CanExecute, so Edit and Delete become enabled or
        /// disabled with it.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(AddCommand))]
        [NotifyCanExecuteChangedFor(nameof(EditCommand))]
        [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
        private ProductModel? selectedItem = null;

        [RelayCommand(CanExecute = nameof(CanAdd))]

        protected async Task Add()
        {
            ShowProductDetailWindow();
            await Task.CompletedTask;
        }

        protected bool CanAdd()
        {
            return true;
        }

        [RelayCommand(CanExecute = nameof(CanEdit))]
        public async Task Edit()
        {
            if (SelectedItem is null)
                return;

            ShowProductDetailWindow(SelectedItem.Id);

            await Task.CompletedTask;
        }

        protected bool CanEdit()
        {
            return SelectedItem is not null;
        }

        [RelayCommand(CanExecute = nameof(CanDelete))]
        public async Task Delete()
        {
            if (SelectedItem is null)
                return;

            var res = _messageDialogManager.Show(
                    "Tem a certeza que quer apagar este produto?",
                    "Confirmação",
                    MessageDialogButton.YesNo,
                    MessageDialogIcon.Question
                );

            // Any answer other than Yes leaves the product untouched.
            if (res != MessageDialogResult.Yes)
                return;

            try
            {
                await _productService.DeleteAsync(SelectedItem.GetProduct());
            }
            catch (Exception ex)
            {
                // On failure, the error text is shown and the reload is skipped, so the grid keeps
                // its current contents.
                _messageDialogManager.Show("Não foi possível apagar o produto: " + ex.Message, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
                return;
            }

            // Reloads the lookups as well as the current page, on the page number held before the
            // delete.
            await LoadDataAsync();
        }

        protected bool CanDelete()
        {
            return SelectedItem is not null;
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
            // -1 is passed as the page number, and the page actually shown is whatever the service
            // returns, copied back in RefreshProducts.
            CurrentPage = -1;
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GoPrevious()
        {
            // No bounds check here: the service result decides which page is shown and overwrites
            // this value.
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
            // The command parameter arrives as object, and the unboxing cast throws unless it is a
            // boxed int.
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
            // Opens whatever SelectedItem holds, going through Edit, which does nothing when
            // nothing is selected.
            await Edit();

            await Task.CompletedTask;
        }

        [RelayCommand]
        public async Task Search()
        {
            // Reloads with the current SearchQuery and filters, keeping CurrentPage as it is.
            await LoadDataAsync();
        }

        /// <summary>
        /// Runs when the product type filter changes. Being async void, it has no caller to report
        /// to, so any exception from the refresh is caught here and the grid keeps what it showed.
        /// </summary>
        async partial void OnSelectedProductTypeIdChanged(Guid? value)
        {
            try { await RefreshProducts(); }
            catch { }
        }

        /// <summary>
        /// Same as the product type hook, but triggered by the activity status filter.
        /// </summary>
        async partial void OnSelectedActivityStatusIdChanged(Guid? value)
        {
            try { await RefreshProducts(); }
            catch { }
        }
    }
}
