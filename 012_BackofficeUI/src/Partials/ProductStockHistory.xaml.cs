/*
 * Shows the stock movements of one product, filtered by warehouse and date range. Changes to the
 * ProductId dependency property, the selected warehouse, the start date or the end date each call
 * RefreshList. RefreshList loads the product, decides whether the packaging column is shown, and
 * fetches the history from the inventory service. Outside design mode, the constructor resolves
 * the services, loads the warehouse list with a leading "all warehouses" entry whose Id is null,
 * and then selects the first entry.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Backoffice.UI.Partials
{
    /// <summary>
    /// Interaction logic for ProductStockHistory.xaml
    /// </summary>
    [ObservableObject]
    public partial class ProductStockHistory
    {
        private readonly IInventoryService _inventoryService;
        private readonly ILocationService _locationService;
        private readonly IProductService _productService;
        private readonly IUIThreadHelper _uiThreadHelper;
        [ObservableProperty]
        protected List<Location> warehouses = [];
        [ObservableProperty]
        protected Location? selectedWarehouse;
        [ObservableProperty]
        protected DateTime? startDate;
        [ObservableProperty]
        protected DateTime? endDate;
        [ObservableProperty]
        private bool isProductPackagingColumnVisible;

        /// <summary>
        /// Backed by a dependency property so it can be set by a binding; each change runs
        /// OnProductIdChanged.
        /// </summary>
        public Guid? ProductId
        {
            get => (Guid?)GetValue(ProductIdProperty);
            set => SetValue(ProductIdProperty, value);
        }

        public static readonly DependencyProperty ProductIdProperty =
        DependencyProperty.Register(
            nameof(ProductId),
            typeof(Guid?),
            typeof(ProductStockHistory),
            new PropertyMetadata(null, OnProductIdChanged));

        [ObservableProperty]
        protected List<Shared.Data.Models.StockMovement> stockHistory = [];

        public ProductStockHistory()
        {
            InitializeComponent();

            // In the designer the method returns before the services are resolved, so the service
            // fields stay null and no data is loaded.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            _inventoryService = Shared.DI.Infrastructure.ServiceLocator.GetRequiredService<IInventoryService>();
            _locationService = Shared.DI.Infrastructure.ServiceLocator.GetRequiredService<ILocationService>();
            _productService = Shared.DI.Infrastructure.ServiceLocator.GetRequiredService<IProductService>();
            _uiThreadHelper = Shared.DI.Infrastructure.ServiceLocator.GetRequiredService<IUIThreadHelper>();

            LayoutRoot.DataContext = this;

            // The task is discarded, so the constructor returns before the warehouse data arrives.
            _ = InitializeAsync();
        }

        async Task InitializeAsync()
        {
            await RefreshData();

            // The first entry is the null-Id placeholder, so selecting it triggers a RefreshList
            // with no location filter.
            SelectedWarehouse = Warehouses.FirstOrDefault();
        }

        async Task RefreshData()
        {
            await Task.WhenAll(
                RefreshWarehouses()
            );
        }

        async Task RefreshWarehouses()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                Warehouses.Clear();

                var data = await _locationService.GetAllAsync(new LocationFilter()
                {
                    HasStock = true,
                });

                // Keeps the previous selection's Id so it can be restored from the new list. If
                // that Id is gone, or the placeholder was selected, the selection stays null.
                var selectedWarehouseId = SelectedWarehouse?.Id;

                SelectedWarehouse = null;

                // Its null Id reaches the filter as a null LocationId.
                Warehouses.Add(new()
                {
                    Id = null,
                    Name = "[Todos os armazens]"
                });

                foreach (var item in data)
                    Warehouses.Add(item);

                if (selectedWarehouseId is not null)
                    SelectedWarehouse = Warehouses.FirstOrDefault(u => u.Id == selectedWarehouseId);
            });
        }

        partial void OnSelectedWarehouseChanged(Location? oldValue, Location? newValue)
        {
            RefreshList();
        }

        async Task RefreshList()
        {
            // With no product set, the list is emptied instead of being queried.
            if (ProductId is not Guid productId)
            {
                StockHistory = [];
                return;
            }

            // ProductType is requested so that its Code can be checked below.
            var product = await _productService.FindByIdAsync(productId, ["ProductType"]);

            if (product is null || product.ProductType is null)
            {
                StockHistory = [];
                return;
            }

            // For example, a product whose type code is "packagedegg" shows the packaging column,
            // and any other code hides it.
            IsProductPackagingColumnVisible = product.ProductType.Code == "packagedegg";

            var filter = new InventoryFilter()
            {
                LocationId = SelectedWarehouse?.Id,
                StartDate = StartDate,
                EndDate = EndDate
            };

            // Reads ProductId again here instead of using the local productId.
            var data = await _inventoryService.GetStockHistoryAsync(ProductId!.Value, filter);

            StockHistory = data;
        }

        partial void OnStartDateChanged(DateTime? oldValue, DateTime? newValue)
        {
            RefreshList();
        }

        partial void OnEndDateChanged(DateTime? oldValue, DateTime? newValue)
        {
            RefreshList();
        }

        /// <summary>
        /// PropertyMetadata needs a static callback, so the sender is cast back to the control
        /// instance.
        /// </summary>
        static void OnProductIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ProductStockHistory)d).RefreshList();
        }
    }
}
