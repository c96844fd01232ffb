/*
 * Backs a detail editor for one document line, where the user splits the line's ordered quantity
 * into allocation rows, each with a lot, an origin stock position and a destination handling unit.
 * The constructor stores the caller's context and starts InitializeAsync. That method loads
 * reference lists, checks the parameters the operation type requires, sets which columns are
 * visible and wraps the entity in a DocumentLineModel that every command then edits. The add,
 * remove and pack commands work on that model and on the shared HandlingUnits list, to which new
 * pallets are appended. Save validates the rows and raises RequestClose with the rebuilt entity,
 * while Cancel or a failed initialization raises it with false and null.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Data.Entities;
using Shared.Data.Enums;
using Shared.Data.Filters;
using Shared.Data.Models;
using Shared.Data.ValueObjects;
using Shared.Interfaces;
using Shared.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.DI.Infrastructure;

namespace Backoffice.UI.ViewModels;

public partial class DocumentLineDetailVM : ObservableObject
{

    /// <summary>
    /// Resolved from ServiceLocator in the constructor rather than injected, so building this view
    /// model needs only the call arguments.
    /// </summary>
    private readonly IEggProductionSystemService _eggProductionSystemService;
    private readonly IHandlingUnitTypeService _handlingUnitTypeService;
    private readonly IInventoryService _inventoryService;
    private readonly ILogger<DocumentLineDetailVM> _logger;
    private readonly ILotTypeService _lotTypeService;
    private readonly IMessageDialogManager _messageDialogManager;
    private readonly IUOMService _uomService;

    /// <summary>
    /// Filled by InitializeAsync; _hatcheryLotType and _purchaseLotType are picked from it by code
    /// and used as the lot type of new allocation rows.
    /// </summary>
    private List<LotType> _lotTypes = [];
    /// <summary>
    /// The entity as passed in; initialization remaps its allocations' destination units, and
    /// CanPackDocumentLineAllocation and OnOriginCellLostFocus read its DocumentLineType, while all
    /// edits go through the DocumentLine model property.
    /// </summary>
    private DocumentLine _documentLine;
    private LotType _hatcheryLotType;
    private LotType _purchaseLotType;
    private HandlingUnitType _palletHandlingUnitType;
    /// <summary>
    /// Required for Hatchery operations, where AddDocumentLineAllocation builds each lot from these
    /// two values.
    /// </summary>
    private DateTime? _layDate;
    private string _eggProducerCode;
    private OperationType _operationType;
    private Series _series;
    private Location _originLocation;
    /// <summary>
    /// The caller's list; InitializeAsync assigns this same reference to HandlingUnits, so pallets
    /// added by the commands also appear in the caller's list.
    /// </summary>
    private List<HandlingUnit> _handlingUnits = [];
    /// <summary>
    /// When true, choosing origin stock inside a handling unit that holds a single stock level
    /// moves the whole unit and its full quantity.
    /// </summary>
    private bool _movesPackages;

    [ObservableProperty] private ObservableCollection<EggProductionSystem> eggProductionSystems = [];
    /// <summary>
    /// Changing the selection makes the Remove and Pack commands re-query their CanExecute methods.
    /// </summary>
    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(RemoveDocumentLineAllocationCommand)), NotifyCanExecuteChangedFor(nameof(PackDocumentLineAllocationCommand))] private DocumentLineAllocationModel selectedDocumentLineAllocation;
    [ObservableProperty] private List<HandlingUnit> handlingUnits = [];
    [ObservableProperty] private string requestedQuantityString = string.Empty;

    [ObservableProperty] private DocumentLineModel documentLine;
    [ObservableProperty] private ObservableCollection<UOM> uoms = [];

    /// <summary>
    /// All visibility flags start collapsed and are set by InitializeAsync from the operation type
    /// and the product type.
    /// </summary>
    [ObservableProperty] private Visibility layDateVisibility = Visibility.Collapsed;
    [ObservableProperty] private Visibility bestBeforeDateVisibility = Visibility.Collapsed;
    [ObservableProperty] private Visibility eggProductionSystemVisibility = Visibility.Collapsed;
    [ObservableProperty] private Visibility stockItemVisibility = Visibility.Collapsed;
    [ObservableProperty] private Visibility lotVisibility = Visibility.Collapsed;
    [ObservableProperty] private Visibility destinationHandlingUnitVisibility = Visibility.Collapsed;

    [ObservableProperty] private bool isViewMode;
    [ObservableProperty] private bool isLotReadonly;
    [ObservableProperty] private bool isLayDateReadonly;

    /// <summary>
    /// Raised with true and the rebuilt entity by Save, and with false and null by Cancel or by a
    /// failure during initialization.
    /// </summary>
    public event Action<bool, DocumentLine> RequestClose;

    /// <summary>
    /// The initialization is started without being awaited, so the constructor returns before the
    /// lists are loaded and the DocumentLine property is still null until the awaited calls finish.
    /// </summary>
    public DocumentLineDetailVM(OperationType operationType, bool isViewMode, Series series, DocumentLine documentLine, List<HandlingUnit> handlingUnits, DateTime? layDate = null, string? eggProducerCode = null, Location originLocation = null, bool movesPackages = false)
    {
        _operationType = operationType;
        IsViewMode = isViewMode;
        _series = series;
        _documentLine = documentLine;
        _handlingUnits = handlingUnits;
        _layDate = layDate;
        _eggProducerCode = eggProducerCode;
        _originLocation = originLocation;
        _movesPackages = movesPackages;

        _eggProductionSystemService = ServiceLocator.GetRequiredService<IEggProductionSystemService>();
        _handlingUnitTypeService = ServiceLocator.GetRequiredService<IHandlingUnitTypeService>();
        _inventoryService = ServiceLocator.GetRequiredService<IInventoryService>();
        _logger = ServiceLocator.GetRequiredService<ILogger<DocumentLineDetailVM>>();
        _lotTypeService = ServiceLocator.GetRequiredService<ILotTypeService>();
        _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
        _uomService = ServiceLocator.GetRequiredService<IUOMService>();

        InitializeAsync();
    }

    private async Task InitializeAsync()
    {
        try
        {
            var handlingUnitTypes = await _handlingUnitTypeService.GetAllAsync();
            // First throws if no pallet type exists; the catch below then logs it, shows the
            // message and closes with false.
            _palletHandlingUnitType = handlingUnitTypes.First(hut => hut.Code == HandlingUnitType.Pallet);
            _lotTypes = await _lotTypeService.GetAllAsync();
            var eggProductionSystemsDB = await _eggProductionSystemService.GetAllAsync();
            EggProductionSystems.Clear();
            foreach (var eps in eggProductionSystemsDB)
            {
                EggProductionSystems.Add(eps);
            }
            var uomsDb = await _uomService.GetAllAsync();
            Uoms.Clear();
            foreach (var uom in uomsDb)
            {
                Uoms.Add(uom);
            }
            // The lot type codes "hatchery" and "purchased" must both exist, or initialization
            // fails through the catch block.
            _hatcheryLotType = _lotTypes.First(lt => lt.Code == "hatchery");
            _purchaseLotType = _lotTypes.First(lt => lt.Code == "purchased");

            // Operations that take stock from an origin need _originLocation, because
            // OnOriginCellLostFocus filters the stock search by its Id.
            if (_operationType == OperationType.Outgoing || _operationType == OperationType.Internal || _operationType == OperationType.Hatchery)
            {
                if (_originLocation == null)
                {
                    throw new ArgumentNullException("Erro Interno - Parametro em falta (_originLocation)");
                }
            }
            // Hatchery rows get lots built from _layDate.Value and the producer code, so both must
            // be present before any row can be added.
            if (_operationType == OperationType.Hatchery)
            {
                if (_layDate == null || _eggProducerCode == null)
                {
                    throw new ArgumentNullException("Erro Interno - Parametro em falta (_layDate is null || _eggProducerCode)");
                }
            }

            // StockItemVisibility is not reset here and keeps its Collapsed default unless a
            // branch below sets it.
            DestinationHandlingUnitVisibility = Visibility.Collapsed;
            LotVisibility = Visibility.Collapsed;
            LayDateVisibility = Visibility.Collapsed;
            BestBeforeDateVisibility = Visibility.Collapsed;
            EggProductionSystemVisibility = Visibility.Collapsed;

            // For example, Incoming shows the lot column only for lot-tracked products, Hatchery
            // shows it read-only, and any operation type not listed throws into the catch block.
            if (_operationType == OperationType.Incoming)
            {
                DestinationHandlingUnitVisibility = Visibility.Visible;
                LotVisibility = _documentLine.Product.StockTrackingType.Code == "lot" ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (_operationType == OperationType.Outgoing)
            {
                StockItemVisibility = Visibility.Visible;
                DestinationHandlingUnitVisibility = Visibility.Visible;
            }
            else if (_operationType == OperationType.Internal)
            {
                StockItemVisibility = Visibility.Visible;
                DestinationHandlingUnitVisibility = Visibility.Visible;
            }
            else if (_operationType == OperationType.External)
            {
                StockItemVisibility = Visibility.Visible;
                DestinationHandlingUnitVisibility = Visibility.Visible;
            }
            else if (_operationType == OperationType.Hatchery)
            {
                LotVisibility = Visibility.Visible;
                IsLotReadonly = true;
                IsLayDateReadonly = true;
                DestinationHandlingUnitVisibility = Visibility.Visible;
            }
            else if (_operationType == OperationType.ProductionIn)
            {
                StockItemVisibility = Visibility.Visible;
            }
            else if (_operationType == OperationType.Adjustment)
            {
                DestinationHandlingUnitVisibility = Visibility.Visible;
                LotVisibility = _documentLine.Product.StockTrackingType.Code == "lot" ? Visibility.Visible : Visibility.Collapsed;
                IsLotReadonly = false;
            }
            else
            {
                throw new ArgumentOutOfRangeException(nameof(_operationType), _operationType, null);
            }
            // Reservation lines never show the lay date, best-before or production system columns,
            // whatever the product type.
            if (_documentLine.DocumentLineType != DocumentLineType.Reservation)
            {
                if (_documentLine.Product.ProductType.Code == "rawegg")
                {
                    LayDateVisibility = Visibility.Visible;
                }
                if (_documentLine.Product.ProductType.Code == "packagedegg")
                {
                    BestBeforeDateVisibility = Visibility.Visible;
                    EggProductionSystemVisibility = Visibility.Visible;
                }
            }

            // Each destination unit is replaced by the instance in _handlingUnits with the same
            // LabelCode, so the rows and the handling unit list refer to the same objects; First
            // throws if no label matches.
            foreach (var documentLineAllocation in (_documentLine.DocumentLineAllocations ?? [])) //Fixes DestinationHandlingUnit
            {
                if (documentLineAllocation.DestinationHandlingUnit != null)
                {
                    documentLineAllocation.DestinationHandlingUnit = _handlingUnits.First(hu => hu.LabelCode == documentLineAllocation.DestinationHandlingUnit.LabelCode);
                }
            }

            // Built after the remapping, so the model starts from allocations that point at the
            // shared instances.
            this.DocumentLine = new DocumentLineModel(_documentLine);
            this.HandlingUnits = _handlingUnits;
            // For example, an ordered quantity of 120 with a unit named "dz" gives "120 dz"; with
            // no unit the text ends in a space.
            this.RequestedQuantityString = $"{DocumentLine.OrderedQuantity} {DocumentLine.UOM?.Name}";
        }
        catch (Exception ex)
        {
            // Any lookup, parameter or operation type failure above ends here: the error is
            // logged, shown and the dialog is asked to close without a result.
            _logger.LogError(ex, "Erro ao inicializar DocumentLineDetailVM");
            _messageDialogManager.Show(ex.Message, "Erro interno");
            RequestClose?.Invoke(false, null);
        }
    }

    /// <summary>
    /// Returns false when no row is selected or the user cancels the stock search, and true when
    /// the row already had an origin or has just been filled from the chosen stock level.
    /// </summary>
    public async Task<bool> OnOriginCellLostFocus()
    {
        if (SelectedDocumentLineAllocation == null)
        {
            return false;
        }

        if (SelectedDocumentLineAllocation.OriginLocation != null)
        {
            return true;
        }

        bool? result = null;
        // _originLocation must have an Id here; initialization only guarantees the object for
        // origin-based operation types.
        var filterInv = new InventoryFilter() { LocationId = _originLocation.Id!.Value };
        // Reservation lines search raw and graded egg stock of any product, while other lines
        // search only this line's product.
        if (_documentLine.DocumentLineType == DocumentLineType.Reservation)
        {
            filterInv.ProductTypeIds = [ProductType.RawEggId, ProductType.GradedEggId];
        }
        else
        {
            filterInv.ProductId = DocumentLine.ProductId!.Value;
        }
        var selWindow = new Views.StockLevelSearchWindow(filterInv);
        result = selWindow.ShowDialog();
        var stockLevel = selWindow.Result;
        // A null or false dialog result, or no stock level chosen, leaves the row unchanged.
        if (result == null || result == false || stockLevel == null)
        {
            return false;
        }

        // Location, lot, origin unit and unit of measure all come from the chosen stock level, so
        // the row matches an existing stock position.
        SelectedDocumentLineAllocation.OriginLocation = stockLevel.Location;
        SelectedDocumentLineAllocation.Lot = stockLevel.Lot;
        SelectedDocumentLineAllocation.OriginHandlingUnit = stockLevel.HandlingUnit;
        SelectedDocumentLineAllocation.UOM = stockLevel.UOM;

        if (_movesPackages)
        {
            //Sets Quantity automatically as a whole package and checks if exists only one linesubfilling
            if (stockLevel.HandlingUnit != null)
            {

                // Counts the stock levels in the chosen unit; only when there is exactly one does
                // the unit become the destination and the row take that level's full quantity,
                // otherwise the quantity stays as entered.
                var invSHU = await _inventoryService.GetStockLevelsAsync(new InventoryFilter() { HandlingUnitId = stockLevel.HandlingUnit.Id });
                if (invSHU.Count == 1)
                {
                    // Adding the unit to the shared list lets the destination column show it for
                    // this row.
                    HandlingUnits.Add(stockLevel.HandlingUnit);
                    SelectedDocumentLineAllocation.DestinationHandlingUnit = stockLevel.HandlingUnit;
                    SelectedDocumentLineAllocation.DestinationHandlingUnitId = stockLevel.HandlingUnit.Id;
                    SelectedDocumentLineAllocation.Quantity = invSHU[0].Quantity;
                }
            }
        }
        return true;
    }

    //Validates if the painting/paletization is correct
    protected bool Validate()
    {
        // Rows are checked in order and the first failing rule shows one message and stops; an
        // empty allocation list passes.
        foreach (var documentLineAllocationRow in this.DocumentLine.DocumentLineAllocations)
        {

            if (documentLineAllocationRow.Quantity <= 0)
            {
                _messageDialogManager.Show("Linhas com Quantidade inválida ou vazia", "Erro Validação", icon: MessageDialogIcon.Error);
                return false;
            }
            if (documentLineAllocationRow.UOM == null)
            {
                _messageDialogManager.Show("Linhas com Unidade inválida ou vazia", "Erro Validação", icon: MessageDialogIcon.Error);
                return false;
            }
            // Lot-tracked products need a lot with a non-blank code; new purchase lots start
            // without a code, so the user must enter one before saving.
            if (documentLineAllocationRow.Product.StockTrackingType.Code == "lot")
            {
                if (documentLineAllocationRow.Lot == null || string.IsNullOrWhiteSpace(documentLineAllocationRow.Lot.Code))
                {
                    _messageDialogManager.Show("Linhas com Lote inválido ou vazio", "Erro Validação", icon: MessageDialogIcon.Error);
                    return false;
                }
            }
            // Raw egg rows also need the producer code and lay date on their lot.
            if (documentLineAllocationRow.Product.ProductType.Code == "rawegg")
            {
                if (string.IsNullOrWhiteSpace(documentLineAllocationRow.Lot.EggProducerCode))
                {
                    _messageDialogManager.Show("Linhas com Código de Produtor inválido ou vazio", "Erro Validação", icon: MessageDialogIcon.Error);
                    return false;
                }
                if (documentLineAllocationRow.Lot.LayDate == null)
                {
                    _messageDialogManager.Show("Linhas com Data de Postura inválida ou vazia", "Erro Validação", icon: MessageDialogIcon.Error);
                    return false;
                }
            } 
        }
        return true;
    }

    [RelayCommand]
    private void AddDocumentLineAllocation()
    {
        // The new row defaults to the quantity still unallocated: ordered 100 with rows of 30 and
        // 50 gives 20, and rows totalling 130 give 0, never a negative value.
        var docQuantity = DocumentLine.OrderedQuantity;
        var currentPaintedQuantity = DocumentLine.DocumentLineAllocations.Sum(a => a.Quantity);
        var remainingQuantity = Math.Max(docQuantity - currentPaintedQuantity, 0);

        var newDocumentLineAllocation = new DocumentLineAllocationModel()
        {
            Product = DocumentLine.Product,
            Quantity = remainingQuantity,
            UOM = DocumentLine.UOM,
        };
        // Hatchery rows get a lot built by LotHelperService from the lay date, production system
        // and producer code, while every other type gets a new purchase lot with no code.
        if (_operationType == OperationType.Hatchery)
        {
            newDocumentLineAllocation.Lot = LotHelperService.CreateHatcheryLot(_hatcheryLotType, _series, DocumentLine.Product, _layDate.Value, DocumentLine.Product.EggProductionSystem, _eggProducerCode);
        }
        else
        {
            newDocumentLineAllocation.Lot = new Lot()
            {
                LotType = _purchaseLotType,
                Series = _series,
                Product = DocumentLine.Product
            };
        }
        DocumentLine.DocumentLineAllocations.Add(newDocumentLineAllocation);
        // Selecting the new row enables Remove and, outside reservations, Pack for it.
        SelectedDocumentLineAllocation = newDocumentLineAllocation;
    }

    [RelayCommand(CanExecute = nameof(CanPackDocumentLineAllocation))]
    public void PackDocumentLineAllocation()
    {

        if (SelectedDocumentLineAllocation == null)
        {
            return;
        }
        // Repeats the CanExecute check so a direct call on an already packed row shows a message
        // instead of replacing its pallet.
        if (SelectedDocumentLineAllocation.DestinationHandlingUnit != null)
        {
            _messageDialogManager.Show("Já paletizado", "Erro Validação", icon: MessageDialogIcon.Error);
            return;
        }

        // The counter is the highest Counter among unsaved units (those with no Id) plus one:
        // unsaved counters 1 and 3 give 4, and none give 1; saved units are ignored.
        var maxCounter = HandlingUnits.Where(hu => hu.Id == null).Select(hu => (int?)hu.Counter).Max().GetValueOrDefault() + 1;
        // Outgoing pallets are labelled "SSCC" with eight digits, so counter 4 gives
        // "SSCC00000004"; others get "PAL0004".
        var huCodeEnding = _operationType == OperationType.Outgoing ? "SSCC" : "PAL";
        var format = _operationType == OperationType.Outgoing ? "D8" : "D4";

        var newDestinationHandlingUnit = new HandlingUnit()
        {
            HandlingUnitTypeId = _palletHandlingUnitType.Id,
            Counter = maxCounter,
            LabelCode = huCodeEnding + maxCounter.ToString(format)
        };

        // The new unit has no Id yet, so only the object reference is set on the row.
        HandlingUnits.Add(newDestinationHandlingUnit);
        SelectedDocumentLineAllocation.DestinationHandlingUnit = newDestinationHandlingUnit;
    }

    public bool CanPackDocumentLineAllocation()
    {
        // Packing is disabled for reservation lines, with no selection, and for a row that already
        // has a destination unit.
        if (_documentLine.DocumentLineType == DocumentLineType.Reservation)
        {
            return false;
        }
        if (SelectedDocumentLineAllocation == null)
        {
            return false;
        }
        if (SelectedDocumentLineAllocation.DestinationHandlingUnit != null)
        {
            return false;
        }
        return true;
    }

    [RelayCommand(CanExecute = nameof(CanRemoveDocumentLineAllocation))]
    private void RemoveDocumentLineAllocation()
    {

        if (SelectedDocumentLineAllocation == null)
        {
            return;
        }

        // The index is read before removal so the selection moves to the row that took its place:
        // removing the last of three rows (index 2) selects index Min(2, 1) = 1.
        var index = this.DocumentLine.DocumentLineAllocations.IndexOf(SelectedDocumentLineAllocation);

        // A selected row that is not in the list is left alone.
        if (index < 0)
        {
            return;
        }
        this.DocumentLine.DocumentLineAllocations.Remove(SelectedDocumentLineAllocation);

        if (DocumentLine.DocumentLineAllocations.Count > 0)
        {
            SelectedDocumentLineAllocation = this.DocumentLine.DocumentLineAllocations[Math.Min(index, this.DocumentLine.DocumentLineAllocations.Count - 1)];
        }
        else
        {
            SelectedDocumentLineAllocation = null;
        }
    }


    private bool CanRemoveDocumentLineAllocation()
    {
        return SelectedDocumentLineAllocation != null;
    }

    [RelayCommand]
    private void Save()
    {
        // Nothing is returned until every row passes Validate; a failed check leaves the dialog
        // open with the message shown.
        if (!Validate())
        {
            return;
        }
        // The entity is rebuilt from the edited model and handed to whoever listens on
        // RequestClose.
        var resultDocumentLine = this.DocumentLine.GetDocumentLine();
        RequestClose?.Invoke(true, resultDocumentLine);
    }

    [RelayCommand]
    private void Cancel()
    {
        // Cancelling returns no line, so the caller keeps its own copy.
        RequestClose?.Invoke(false, null);
    }

}
