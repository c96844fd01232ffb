/*
 * Lets the user pick a raw-egg stock lot for the selected egg production system and returns where
 * those eggs came from. Construction loads lot types and document types. It then reloads the
 * production systems and builds the item list. Each item is one product and lot pair, with its
 * quantity converted to the product's unit. A supplier or origin location is attached from the
 * matching receipt document. The list is rebuilt when the selected system changes or any Document
 * change event arrives. Cancel and Confirm report the outcome through RequestClose.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Data.Entities.Models;
using Shared.Data.Entities;
using Shared.Data.Enums;
using Shared.Data.Filters;
using Shared.DI.Infrastructure;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using System.Collections.ObjectModel;

namespace Shared.Client.ViewModels;

public partial class ProductionEggLotSelectionViewModel : ObservableObject
{
  /// <summary>
  /// Raised with false and null by Cancel, and with true and the built EggSource by Confirm; every
  /// raise also stops further document-driven refreshes.
  /// </summary>
  public event Action<bool, EggSource>?     RequestClose;

  private readonly IDocumentService         _documentService;
  private readonly IDocumentTypeService     _documentTypeService;
  private readonly IEggProductionSystemService _eggProductionSystemService;
  private readonly IEntityEventStore        _entityEventStore;
  private readonly IInventoryService        _inventoryService;
  private readonly ILotTypeService          _lotTypeService;
  private readonly IProductTypeService      _productTypeService;
  private readonly IUOMService              _uomService;
  /// <summary>
  /// Cached by LoadDataAsync so GetItems can resolve lot and document type codes without a service
  /// call per lot.
  /// </summary>
  private List<DocumentType>                _documentTypes               = new();
  private List<LotType>                     _lotTypes                    = new();

  [ObservableProperty]
  public ObservableCollection<EggProductionSystem> eggProductionSystems = new();

  [ObservableProperty]
  public EggProductionSystem?               selectedEggProductionSystem;

  /// <summary>
  /// Changing the selection re-evaluates CanConfirm, which enables or disables the Confirm command.
  /// </summary>
  [ObservableProperty]
  [NotifyCanExecuteChangedFor(nameof(ConfirmCommand))]
  public ProductionStockMapItem?            selectedItem;

  public ObservableCollection<ProductionStockMapItem> Items { get; } = new();

  public ProductionEggLotSelectionViewModel(EggProductionSystem? defaultEggProductionSystem = null)
  {
    _documentService                = ServiceLocator.GetRequiredService<IDocumentService>();
    _documentTypeService            = ServiceLocator.GetRequiredService<IDocumentTypeService>();
    _eggProductionSystemService     = ServiceLocator.GetRequiredService<IEggProductionSystemService>();
    _entityEventStore               = ServiceLocator.GetRequiredService<IEntityEventStore>();
    _inventoryService               = ServiceLocator.GetRequiredService<IInventoryService>();
    _lotTypeService                 = ServiceLocator.GetRequiredService<ILotTypeService>();
    _productTypeService             = ServiceLocator.GetRequiredService<IProductTypeService>();
    _uomService                     = ServiceLocator.GetRequiredService<IUOMService>();

    // Any document change can alter a lot's supplier or origin, so the item list is rebuilt. The
    // handler holds the view model only weakly and does nothing once it has asked to close.
    var weakSelf                    = new WeakReference<ProductionEggLotSelectionViewModel>(this);
    var closed                      = false;
    RequestClose                   += (_, _) => closed = true;
    _entityEventStore.RegisterHandler<EntityChangedEvent<Document>>(evt =>
    {
      if (!closed && weakSelf.TryGetTarget(out var self)) { self.RefreshDocumentsAsync(); }
    });

    // Setting a non-null default runs OnSelectedEggProductionSystemChanged, which starts a list
    // refresh straight away.
    SelectedEggProductionSystem = defaultEggProductionSystem;

    // Not awaited, so the constructor returns before any data is loaded.
    LoadDataAsync();
  }

  private async Task LoadDataAsync()
  {
    // Must finish before items are built, because GetItems looks up every lot's type and the RM
    // and GR document types in these lists with First.
    _lotTypes = await _lotTypeService.GetAllAsync();
    _documentTypes = await _documentTypeService.GetAllAsync();

    await RefreshDataAsync();
    await RefreshDocumentsAsync();
  }

  private async Task RefreshDataAsync()
  {
    await Task.WhenAll([
      RefreshEggProductionSystems()
    ]);
  }

  private async Task RefreshEggProductionSystems()
  {
    var eggProductionSystems     = await _eggProductionSystemService.GetAllAsync();
    // The Id is kept because Clear and re-adding replace the instances, so the old selection
    // object would not match any entry.
    var selectedEggProductionSystemId = SelectedEggProductionSystem?.Id;

    EggProductionSystems.Clear();
    foreach (var eggProductionSystem in eggProductionSystems)
    {
      EggProductionSystems.Add(eggProductionSystem);
    }

    // Re-selects the matching fresh instance by Id; with no earlier selection or no match, the
    // first system is used, or null when the service returns none.
    SelectedEggProductionSystem = selectedEggProductionSystemId != null ? EggProductionSystems.FirstOrDefault(eps => eps.Id == selectedEggProductionSystemId.Value) : null;

    if (SelectedEggProductionSystem == null)
    {
      SelectedEggProductionSystem = EggProductionSystems.FirstOrDefault();
    }
  }

  private async Task<List<ProductionStockMapItem>> GetItems()
  {
    var UOMs                          = await _uomService.GetAllAsync();

    var productTypes                  = await _productTypeService.GetAllAsync();
    // Throws if no product type has the code rawegg.
    var rawEggProductType             = productTypes.First(pt => pt.Code == "rawegg");

    // Only stock of the raw-egg product type whose product belongs to the currently selected
    // production system is kept.
    var stockLevels                   = (await _inventoryService.GetStockLevelsAsync(new InventoryFilter { ProductTypeIds = new List<Guid> { rawEggProductType.Id!.Value } })).Where(sl => (sl.Product.EggProductionSystemId == SelectedEggProductionSystem?.Id)).ToList();
    foreach (var filteredStockLevel in stockLevels)
    {
      // Attaches each product's unit object, which the quantity conversion and the item's UOM
      // need; a missing unit makes First throw.
      filteredStockLevel.Product.UOM  = UOMs.First(u => u.Id == filteredStockLevel.Product.UOMId);
    }

    // Stock without a lot or without a lay date is dropped. Rows are grouped by product and then
    // by lot, with lots ordered by lot Id.
    var lotQuantities                = stockLevels.Where(sl => sl.Lot != null && sl.Lot.LayDate != null).GroupBy(sl => sl.Product.Id).Select(productGroup => {
      var product = productGroup.First().Product;
      return new
      {
        Product                     = product,
        Lots                           = productGroup.GroupBy(sl => sl.Lot!.Id).OrderBy(g => g.Key).Select(lotGroup => new
        {
          Lot                         = lotGroup.First().Lot!,
          TotalQuantity               = lotGroup.Sum(sl => sl.Quantity * sl.UOMFactor / product.UOM.Factor)
        }).ToList()
      };
    }).ToList();

    var items                         = new List<ProductionStockMapItem>();
    foreach (var stockLevel in lotQuantities)
    {
      foreach (var lotQuantity in stockLevel.Lots)
      {
        var lot                     = lotQuantity.Lot;
        // Throws if the lot's type is missing from the cached lot types.
        var lotType                 = _lotTypes.First(lt => lt.Id == lot.LotTypeId);

        EggSourceTypeCode eggSourceTypeCode = EggSourceTypeCode.Produced;
        Supplier? supplier          = null;
        Location? location          = null;

        // Purchased lots take their supplier from the first RM document with an allocation for
        // this lot and product. Lots of any code other than purchased or hatchery stay Produced,
        // with neither supplier nor location.
        if (lotType.Code == "purchased")
        {
          eggSourceTypeCode         = EggSourceTypeCode.Purchased;
          var relevantDocumentType  = _documentTypes.First(dt => dt.Code == "RM").Id!.Value;
          // All RM documents are fetched with supplier, lines and allocations included, once for
          // each purchased lot. Null line or allocation collections count as empty, so such
          // documents never match.
          var relevantDocuments     = (await _documentService.GetAllOfType(relevantDocumentType, [nameof(Document.Supplier), nameof(Document.DocumentLines), $"{nameof(Document.DocumentLines)}.{nameof(DocumentLine.DocumentLineAllocations)}"])).Where(d => (d.DocumentLines ?? new List<DocumentLine>()).SelectMany(dl => dl.DocumentLineAllocations ?? new List<DocumentLineAllocation>()).Any(dla => dla.ProductId == lot.ProductId && dla.LotId == lot.Id)).ToList();
          if ( relevantDocuments.Count > 0 )
          {
            var document            = relevantDocuments.First();
            supplier                = document.Supplier;
          }
        }

        if (lotType.Code == "hatchery")
        {
          eggSourceTypeCode         = EggSourceTypeCode.Produced;
          var relevantDocumentType  = _documentTypes.First(dt => dt.Code == "GR").Id!.Value;
          // The same search over GR documents, but loading the origin location instead of the
          // supplier.
          var relevantDocuments     = (await _documentService.GetAllOfType(relevantDocumentType, [nameof(Document.OriginLocation), nameof(Document.DocumentLines), $"{nameof(Document.DocumentLines)}.{nameof(DocumentLine.DocumentLineAllocations)}"])).Where(d => (d.DocumentLines ?? new List<DocumentLine>()).SelectMany(dl => dl.DocumentLineAllocations ?? new List<DocumentLineAllocation>()).Any(dla => dla.ProductId == lot.ProductId && dla.LotId == lot.Id)).ToList();
          if ( relevantDocuments.Count > 0 )
          {
            var document            = relevantDocuments.First();
            location                = document.OriginLocation;
          }
        }

        ProductionStockMapItem item = new ProductionStockMapItem
        {
          EggSourceTypeCode         = eggSourceTypeCode,
          Supplier                  = supplier,
          Location                  = location,
          Product                   = stockLevel.Product,
          Lot                       = lot,
          Quantity                  = lotQuantity.TotalQuantity,
          LayDate                   = lot.LayDate,
          UOM                       = stockLevel.Product.UOM,
        };
        items.Add(item);
        supplier = null;
        location = null;
      }
    }

    // The final order is product name, then egg producer code, then lay date, replacing the lot Id
    // order used during grouping.
    items =                           items.OrderBy(i => i.Product.Name).ThenBy(i => i.Lot.EggProducerCode).ThenBy(i => i.Lot.LayDate).ToList();

    return items;
  }

  private async Task RefreshDocumentsAsync()
  {
    // The list is built completely before Items is touched, so the bound collection is only
    // cleared once the new items are ready.
    var items                         = await GetItems();

    Items.Clear();
    foreach (var item in items)
    {
      Items.Add(item);
    }
  }

  [RelayCommand]
  public void Cancel()
  {
    RequestClose?.Invoke(false, null);
  }

  [RelayCommand(CanExecute = nameof(CanConfirm))]
  public void Confirm()
  {
    // Repeats the CanConfirm check, because the method can also be called directly and not only
    // through the command.
    if (SelectedItem == null) { return; }
    EggSource result                  = new EggSource
    {
      EggSourceTypeCode               = SelectedItem.EggSourceTypeCode,
      EggProductionSystem             = SelectedEggProductionSystem!,
      Location                        = SelectedItem.Location,
      Supplier                        = SelectedItem.Supplier,
      EggProducerCode                 = SelectedItem.Lot.EggProducerCode ?? string.Empty,
    };
    RequestClose?.Invoke(true, result);
  }

  private bool CanConfirm()
  {
    if (SelectedItem == null) return false;

    return true;
  }

  public class ProductionStockMapItem
  {
    public          required EggSourceTypeCode                EggSourceTypeCode       { get; init; }
    public          required Location?                        Location                { get; init; }
    public          required Supplier?                        Supplier                { get; init; }
    public          required Product                          Product                 { get; init; }
    public          required Lot                              Lot                     { get; init; }

    public          required DateTime?                        LayDate                 { get; init; }
    public          required double                           Quantity                { get; init; }
    public          required UOM                              UOM                     { get; init; }

    /// <summary>
    /// Prefers the origin location's name over the supplier's and gives an empty string when
    /// neither is set. In practice only one is set per item: hatchery lots carry a location and
    /// purchased lots a supplier.
    /// </summary>
    public string?                                            SupplierName            => Location?.Name ?? Supplier?.Name ?? string.Empty;

  }

  /// <summary>
  /// Generated property hook; each new system selection rebuilds the item list without awaiting it.
  /// </summary>
  partial void OnSelectedEggProductionSystemChanged(EggProductionSystem? value)
  {
    RefreshDocumentsAsync();
  }
}
