/*
 * Builds a read-only table of raw-egg stock for one selected egg production system, with
 * quantities summed per product and lay date, and keeps that table current. The constructor
 * resolves its services, subscribes to document change events, applies an optional default
 * selection, and then starts loading without awaiting. Loading fetches the production systems
 * first, which restores or defaults the selection, and then rebuilds Items from stock levels. Each
 * selection change, and each document change event until the view model is closed, also rebuilds
 * Items.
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
using System.Diagnostics.CodeAnalysis;
using Shared.Client.Services;

namespace Shared.Client.ViewModels
{
    public partial class ProductionStockMapViewModel : ObservableObject
    {
        private readonly IDocumentService _documentService;
        private readonly IDocumentTypeService _documentTypeService;
        private readonly IEggProductionSystemService _eggProductionSystemService;
        private readonly IEntityEventStore _entityEventStore;
        private readonly IInventoryService _inventoryService;
        private readonly IProductTypeService _productTypeService;
        private readonly IUOMService _uomService;

        [ObservableProperty]
        public partial ObservableCollection<EggProductionSystem> EggProductionSystems { get; set; } = [];

        [ObservableProperty]
        public partial EggProductionSystem SelectedEggProductionSystem { get; set; }

        public ObservableCollection<ProductionStockMapItem> Items { get; } = [];

        public ProductionStockMapViewModel(EggProductionSystem defaultEggProductionSystem = null)
        {
            _documentService = ServiceLocator.GetRequiredService<IDocumentService>();
            _documentTypeService = ServiceLocator.GetRequiredService<IDocumentTypeService>();
            _eggProductionSystemService = ServiceLocator.GetRequiredService<IEggProductionSystemService>();
            _entityEventStore = ServiceLocator.GetRequiredService<IEntityEventStore>();
            _inventoryService = ServiceLocator.GetRequiredService<IInventoryService>();
            _productTypeService = ServiceLocator.GetRequiredService<IProductTypeService>();
            _uomService = ServiceLocator.GetRequiredService<IUOMService>();

            // Register event handlers

            // The handler holds the view model only weakly and does nothing once it has asked to
            // close.
            var weakSelf = new WeakReference<ProductionStockMapViewModel>(this);
            // Both lambdas capture this flag, so once RequestClose fires, later document events no
            // longer trigger a refresh.
            var closed = false;
            RequestClose += (_, _) => closed = true;
            _entityEventStore.RegisterHandler<EntityChangedEvent<Document>>(evt =>
            {
                if (!closed && weakSelf.TryGetTarget(out var self))
                {
                    _ = self.RefreshDocumentsAsync();
                }
            });

            // A non-null default runs the change handler, so a refresh can start here before
            // LoadDataAsync fetches the system list.
            SelectedEggProductionSystem = defaultEggProductionSystem;

            _ = LoadDataAsync();
        }

        partial void OnSelectedEggProductionSystemChanged(EggProductionSystem value)
        {
            _ = RefreshDocumentsAsync();
        }

        private async Task LoadDataAsync()
        {
            await RefreshDataAsync();
            await RefreshDocumentsAsync();
        }

        private async Task RefreshDataAsync()
        {
            await Task.WhenAll(
                RefreshEggProductionSystems());
        }

        private async Task RefreshEggProductionSystems()
        {
            var eggProductionSystems = await _eggProductionSystemService.GetAllAsync();

            // The id is kept before clearing because the selected instance may not be among the
            // newly fetched objects, so the matching system is found again by Id.
            var selectedEggProductionSystemId = SelectedEggProductionSystem?.Id;

            EggProductionSystems.Clear();
            foreach (var eggProductionSystem in eggProductionSystems)
            {
                EggProductionSystems.Add(eggProductionSystem);
            }

            // If the old id is no longer returned, this yields null and the next line falls back
            // to the first system; with an empty list the selection stays null. Each actual change
            // triggers a refresh, and LoadDataAsync refreshes once more afterwards.
            SelectedEggProductionSystem = selectedEggProductionSystemId == null ? null : EggProductionSystems.FirstOrDefault(eps => eps.Id == selectedEggProductionSystemId);
            SelectedEggProductionSystem ??= EggProductionSystems.FirstOrDefault();
        }

        private async Task<List<ProductionStockMapItem>> GetItems()
        {
            var uoms = await _uomService.GetAllAsync();

            // First throws if no product type has this code.
            var productType = (await _productTypeService.GetAllAsync()).First(pt => pt.Code == "rawegg");

            // The server filters by product type and the list is then narrowed to the selected
            // system; with no selection the comparison is against null, so only products without a
            // system id can match.
            var stockLevels = (await _inventoryService.GetStockLevelsAsync(
                new InventoryFilter
                {
                    ProductTypeIds = [productType.Id.Value]
                })).Where(sl => (sl.Product.EggProductionSystemId == SelectedEggProductionSystem?.Id)).ToList();

            foreach (var filteredStockLevel in stockLevels)
            {
                // The aggregation below reads product.UOM.Factor, so each product gets its UOM
                // here; First throws if a UOMId has no match.
                filteredStockLevel.Product.UOM = uoms.First(u => u.Id == filteredStockLevel.Product.UOMId);
            }

            // Stock without a lot or lay date is dropped. Quantities are converted into the
            // product's own UOM: 3 at UOMFactor 30 with a product factor of 360 gives 90 / 360 =
            // 0.25. Grouping on .Date merges lots laid at different times on the same day.
            var bom = stockLevels
                .Where(sl => sl.Lot?.LayDate != null)
                .GroupBy(sl => sl.Product.Id) // Group by product
                .Select(productGroup =>
                {
                    var product = productGroup.First().Product; // All stock levels in this group share the same product
                    return new
                    {
                        Product = product,
                        LayDates = productGroup
                            .GroupBy(sl => sl.Lot.LayDate.Value.Date) // Further group by lay date within the product group
                            .OrderBy(g => g.Key) // Sort by lay date
                            .Select(layDateGroup => new
                            {
                                LayDate = layDateGroup.Key,
                                TotalQuantity = layDateGroup.Sum(sl => (sl.Quantity * sl.UOMFactor) / product.UOM.Factor), // Sum the quantity for that lay date
                            })
                            .ToList()
                    };
                })
                .ToList();

            // Flattened to one row per product and lay date, with dates ascending within each
            // product and products in order of first appearance.
            List<ProductionStockMapItem> items = [];

            foreach (var product in bom)
            {
                foreach (var layDate in product.LayDates)
                {
                    var item = new ProductionStockMapItem
                    {
                        Product = product.Product,
                        Quantity = layDate.TotalQuantity,
                        LayDate = layDate.LayDate,
                        UOM = product.Product.UOM
                    };

                    items.Add(item);
                }
            }

            return items;
        }

        private async Task RefreshDocumentsAsync()
        {
            var items = await GetItems();

            // Items has no setter, so bound views keep watching this same collection while it is
            // cleared and refilled.
            Items.Clear();
            foreach (var item in items)
            {
                Items.Add(item);
            }
        }

        /// <summary>
        /// Close raises this with false and null, which also sets the closed flag checked by the
        /// event handler.
        /// </summary>
        public event Action<bool, Document> RequestClose;

        [RelayCommand]
        public void Close()
        {
            RequestClose?.Invoke(false, null);
        }

        /// <summary>
        /// One row of the table: a product's total for a single lay date, in the product's UOM.
        /// </summary>
        public class ProductionStockMapItem
        {
            public required Product Product { get; init; }
            public required DateTime? LayDate { get; init; }
            public required double Quantity { get; init; }
            public required UOM UOM { get; init; }
        }
    }
}
