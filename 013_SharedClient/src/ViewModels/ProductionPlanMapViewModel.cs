/*
 * Builds a one-day production plan for a single egg production system by summing the quantities
 * ordered in "EC" documents per product and packaging and subtracting the current stock. Start-up
 * runs in a fixed order: the constructor resolves its services, subscribes to document change
 * events and then starts loading without awaiting it. Document types and production systems load
 * together, and the plan is built only after both have loaded. Any later change to the selected
 * system or date, or to a document of the EC type, rebuilds Items. Close raises RequestClose,
 * which also stops the event subscription from refreshing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.ViewModels
{
    public partial class ProductionPlanMapViewModel : ObservableObject
    {
        /// <summary>
        /// One row of the plan for a product and packaging pair. ProductPackaging holds null for
        /// lines without a packaging, and QuantityToProduce is never below zero.
        /// </summary>
        public class ProductionPlanItem
        {
            public required DateTime PlannedDate { get; init; }
            public required Product Product { get; init; }
            public required ProductPackaging ProductPackaging { get; init; }
            public required double OrderedQuantity { get; init; }
            public required double QuantityInStock { get; init; }
            public required double QuantityToProduce { get; init; }
        }

        private readonly IDocumentService _documentService;
        private readonly IDocumentTypeService _documentTypeService;
        private readonly IEggProductionSystemService _eggProductionSystemService;
        private readonly IEntityEventStore _entityEventStore;
        private readonly IInventoryService _inventoryService;

        /// <summary>
        /// Null until RefreshDocumentTypes completes. Until then GetItems returns an empty list,
        /// and the document event handler reads its Id.
        /// </summary>
        private DocumentType _ecDocumentType;

        /// <summary>
        /// Close raises this with false and no document. The constructor's own subscriber also
        /// listens to it to stop refreshing after close.
        /// </summary>
        public event Action<bool, Document> RequestClose;

        [ObservableProperty]
        public ObservableCollection<EggProductionSystem> eggProductionSystems = new();

        [ObservableProperty]
        public EggProductionSystem? selectedEggProductionSystem;

        [ObservableProperty]
        public DateTime selectedDate = DateTime.Today;

        public ObservableCollection<ProductionPlanItem> Items { get; } = new();

        public ProductionPlanMapViewModel(
            EggProductionSystem? defaultEggProductionSystem = null)
        {
            _documentService = ServiceLocator.GetRequiredService<IDocumentService>();
            _documentTypeService = ServiceLocator.GetRequiredService<IDocumentTypeService>();
            _eggProductionSystemService = ServiceLocator.GetRequiredService<IEggProductionSystemService>();
            _entityEventStore = ServiceLocator.GetRequiredService<IEntityEventStore>();
            _inventoryService = ServiceLocator.GetRequiredService<IInventoryService>();

            // The handler holds the view model only weakly and does nothing once it has asked to
            // close.
            var weakSelf = new WeakReference<ProductionPlanMapViewModel>(this);
            var closed = false;
            RequestClose += (_, _) => closed = true;
            _entityEventStore.RegisterHandler<EntityChangedEvent<Document>>(evt =>
            {
                // Only changes to documents of the EC type rebuild the plan.
                if (!closed && weakSelf.TryGetTarget(out var self) && evt.Entity.DocumentTypeId == self._ecDocumentType.Id)
                {
                    self.RefreshDocumentsAsync();
                }
            });

            // The EC type is not loaded yet, so a refresh triggered by this setter yields no
            // items. The real fill comes from LoadDataAsync.
            SelectedEggProductionSystem = defaultEggProductionSystem;

            // Started without awaiting, so the constructor returns before any data has arrived.
            LoadDataAsync();
        }

        private async Task LoadDataAsync()
        {
            // Documents are read only after the EC type and the selection exist, because GetItems
            // depends on both.
            await RefreshDataAsync();
            await RefreshDocumentsAsync();
        }

        private async Task RefreshDataAsync()
        {
            // The two loads are independent, so they run concurrently.
            await Task.WhenAll(
                RefreshDocumentTypes(),
                RefreshEggProductionSystems()
            );
        }

        private async Task RefreshEggProductionSystems()
        {
            var all = await _eggProductionSystemService.GetAllAsync();
            // The id is kept so the same system can be selected again from the freshly loaded
            // instances.
            var selectedEggProductionSystemId = SelectedEggProductionSystem?.Id;

            EggProductionSystems.Clear();
            foreach (var e in all)
            {
                EggProductionSystems.Add(e);
            }

            // If the previous system is gone or none was chosen, the selection falls back to the
            // first loaded system, or stays null when the list is empty. Each change of the
            // selection triggers its own refresh.
            SelectedEggProductionSystem = selectedEggProductionSystemId == null ? null : 
                EggProductionSystems.FirstOrDefault(eps => eps.Id == selectedEggProductionSystemId);

            if(SelectedEggProductionSystem == null)
            {
                SelectedEggProductionSystem = EggProductionSystems.FirstOrDefault();
            }
        }

        private async Task RefreshDocumentTypes()
        {
            var all = await _documentTypeService.GetAllAsync();
            // First throws when no type has the code EC. The load then stops before documents are
            // read.
            _ecDocumentType = all.First(t => t.Code == "EC");
        }

        private async Task<List<ProductionPlanItem>> GetItems()
        {
            if (_ecDocumentType == null)
            {
                return new List<ProductionPlanItem>();
            }

            // Navigation paths for the lines and their product, product type and packaging, which
            // the filter and grouping below read.
            var includes = new[] { nameof(Document.DocumentLines), $"{nameof(Document.DocumentLines)}.{nameof(DocumentLine.Product)}", $"{nameof(Document.DocumentLines)}.{nameof(DocumentLine.Product)}.{nameof(Product.ProductType)}", $"{nameof(Document.DocumentLines)}.{nameof(DocumentLine.ProductPackaging)}"};

            var documents = await _documentService.GetAllOfType(_ecDocumentType.Id.Value, includes);

            // Lines of the orders dated on the selected day are summed per product and packaging.
            // Lines without a packaging share one group under a null packaging id. Two lines of 40
            // and 60 for the same pair give one entry of 100.
            var productQuatityMap = documents
                .Where(d => d.Date.Date == SelectedDate.Date)
                .SelectMany(d => d.DocumentLines ?? new())
                .Where(dl => dl.Product != null && dl.Product?.ProductType?.Code == "packagedegg" && dl.Product.EggProductionSystemId.HasValue && dl.Product.EggProductionSystemId == SelectedEggProductionSystem?.Id)
                .GroupBy(dl => new { ProductId = dl.Product.Id, DlProductPackagingId = dl.ProductPackaging?.Id })
                .Select(g => new
                {
                    Product = g.First().Product,
                    ProductPackaging = g.First().ProductPackaging,
                    TotalQuantity = g.Sum(dl => dl.Quantity)
                })
                .ToList();

            // Stock is requested for the product ids of the grouped entries. The result is looked
            // up by the pair of product id and packaging id.
            var inventory = await _inventoryService.GetCurrentStockForProductsAndPackagingsAsync(productQuatityMap.Select(p => p.Product.Id.Value).ToList());
            
            var result = new List<ProductionPlanItem>();
            foreach (var pq in productQuatityMap)
            {
                // A pair with no stock entry counts as zero stock.
                var current = inventory.TryGetValue((pq.Product.Id.Value, pq.ProductPackaging?.Id), out var v) ? v : 0;
                var item = new ProductionPlanItem()
                {
                    PlannedDate = SelectedDate.Date, 
                    Product = pq.Product, 
                    ProductPackaging = pq.ProductPackaging, 
                    OrderedQuantity = pq.TotalQuantity, 
                    QuantityInStock = current, 
                    QuantityToProduce = Math.Max(0, pq.TotalQuantity-current)
                };
                result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// Replaces the contents of Items in place, so bound views keep the same collection.
        /// Callers start this without awaiting it.
        /// </summary>
        private async Task RefreshDocumentsAsync()
        {
            var items = await GetItems();
            Items.Clear();
            foreach (var item in items)
            {
                Items.Add(item);
            }
        }

        [RelayCommand]
        public void Close()
        {
            // Any subscriber receives false and a null document.
            RequestClose?.Invoke(false, null);
        }

        partial void OnSelectedEggProductionSystemChanged(EggProductionSystem? value)
        {
            // Rebuilds the plan for the new system. A null system matches no lines, because the
            // filter requires a production system id.
            RefreshDocumentsAsync();
        }

        partial void OnSelectedDateChanged(DateTime oldValue, DateTime newValue)
        {
            // Rebuilds the plan for the newly selected day.
            RefreshDocumentsAsync();
        }
    }
}
