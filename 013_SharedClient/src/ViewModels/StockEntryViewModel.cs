/*
 * Initialization loads the lookups the GR document needs and the terminal's series and building,
 * then fills the egg-producing pavilions of that building and selects the first. Each pavilion
 * selection clears the entered pallets, derives the egg production system from the pavilion's
 * producer code, and reloads the stock locations and that system's raw egg products, selecting the
 * first of each. AddLine builds an in-memory stock level per pallet, with a new pallet handling
 * unit and hatchery lot. Save validates, turns them into a finished GR document through
 * BuildDocument, saves it, syncs it when the session supports offline work and clears the pallets.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Managers;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Data.Models;
using Shared.Interfaces;
using Shared.Services;
using System.Collections.ObjectModel;

namespace Shared.Client.ViewModels;

/// <summary>
/// Egg entry at the barn ("Recolha de Ovos"). The worker picks the pavilion the eggs come from,
/// the barn warehouse they go to and the lay date, and enters one pallet per raw egg product and
/// quantity. Save writes a "GR" document as the Backoffice's GR detail makes it: one line per
/// pallet, each allocation with a new hatchery lot and a new pallet in the warehouse, where the
/// egg transport screen then picks the pallets up.
/// </summary>
public partial class StockEntryViewModel : ObservableObject
{
    private readonly SessionManager _sessionManager;
    private readonly IDocumentService _documentService;
    private readonly IDocumentTypeService _documentTypeService;
    private readonly IDocumentStatusService _documentStatusService;
    private readonly IDocumentSynchronizer _documentSynchronizer;
    private readonly IEggProductionSystemService _eggProductionSystemService;
    private readonly IHandlingUnitTypeService _handlingUnitTypeService;
    private readonly ILocationService _locationService;
    private readonly ILotTypeService _lotTypeService;
    private readonly IMessageDialogManager _messageDialogManager;
    private readonly IProductService _productService;
    private readonly IProductTypeService _productTypeService;
    private readonly ISeriesService _seriesService;
    private readonly ITerminalService _terminalService;
    private readonly IUIThreadHelper _uiThreadHelper;

    /// <summary>
    /// Loaded once by InitializeAsync and read by AddLine and BuildDocument. When initialization
    /// fails they stay null and the pavilion list stays empty, so Validate stops Save before they
    /// are read.
    /// </summary>
    private DocumentType? _grDocumentType;
    private DocumentStatus? _finishedDocumentStatus;
    private HandlingUnitType? _palletHandlingUnitType;
    private LotType? _hatcheryLotType;
    private ProductType? _rawEggProductType;
    private List<EggProductionSystem> _eggProductionSystems = [];
    private Series? _terminalSeries;
    private Location? _terminalBuilding;
    /// <summary>
    /// The selected pavilion's production system, reset to null on each pavilion change and set
    /// only when the producer code resolves; AddLine refuses pallets while it is null.
    /// </summary>
    private EggProductionSystem? _eggProductionSystem;

    [ObservableProperty] private ObservableCollection<Location> pavilions = [];
    [ObservableProperty] private Location? selectedPavilion;
    [ObservableProperty] private ObservableCollection<Location> warehouses = [];
    [ObservableProperty] private Location? selectedWarehouse;
    /// <summary>
    /// Starts at today's date. It is copied into each pallet's lot when the pallet is added, and
    /// into the document's LayDate on save, so changing it later does not alter the lots of pallets
    /// already entered.
    /// </summary>
    [ObservableProperty] private DateTime layDate = DateTime.Today;
    [ObservableProperty] private ObservableCollection<Product> products = [];
    [ObservableProperty] private Product? selectedProduct;
    /// <summary>
    /// Reset to 0 after each added pallet, so the next one needs a new quantity.
    /// </summary>
    [ObservableProperty] private double quantity;

    /// <summary>
    /// The pallets entered so far, one stock level each, as the terminal's egg entry state holds them.
    /// </summary>
    [ObservableProperty] private ObservableCollection<StockLevel> selectedStockLevels = [];

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(RemoveLineCommand))]
    private StockLevel? selectedStockLevel;

    public Task Initialization { get; }

    public StockEntryViewModel(SessionManager sessionManager,
                               IDocumentService documentService,
                               IDocumentTypeService documentTypeService,
                               IDocumentStatusService documentStatusService,
                               IDocumentSynchronizer documentSynchronizer,
                               IEggProductionSystemService eggProductionSystemService,
                               IHandlingUnitTypeService handlingUnitTypeService,
                               ILocationService locationService,
                               ILotTypeService lotTypeService,
                               IMessageDialogManager messageDialogManager,
                               IProductService productService,
                               IProductTypeService productTypeService,
                               ISeriesService seriesService,
                               ITerminalService terminalService,
                               IUIThreadHelper uiThreadHelper)
    {
        _sessionManager = sessionManager;
        _documentService = documentService;
        _documentTypeService = documentTypeService;
        _documentStatusService = documentStatusService;
        _documentSynchronizer = documentSynchronizer;
        _eggProductionSystemService = eggProductionSystemService;
        _handlingUnitTypeService = handlingUnitTypeService;
        _locationService = locationService;
        _lotTypeService = lotTypeService;
        _messageDialogManager = messageDialogManager;
        _productService = productService;
        _productTypeService = productTypeService;
        _seriesService = seriesService;
        _terminalService = terminalService;
        _uiThreadHelper = uiThreadHelper;

        Initialization = InitializeAsync();
    }

    private async Task InitializeAsync()
    {
        try
        {
            // The lookups of the GR detail: type, pallet, hatchery lot type and the raw egg product
            // type. As on the other terminal screens the document is saved finished, the status in
            // which a GR puts its pallets in stock. A missing one is reported below.
            _grDocumentType = (await _documentTypeService.GetAllAsync()).First(t => t.Code == "GR");
            _finishedDocumentStatus = (await _documentStatusService.GetAllAsync()).First(ds => ds.Code == "finished");
            _palletHandlingUnitType = (await _handlingUnitTypeService.GetAllAsync()).First(hut => hut.Code == HandlingUnitType.Pallet);
            _hatcheryLotType = (await _lotTypeService.GetAllAsync()).First(lt => lt.Code == "hatchery");
            _rawEggProductType = (await _productTypeService.GetAllAsync()).First(pt => pt.Code == "rawegg");
            // Kept in full so GetEggProductionSystem can match a code without another query.
            _eggProductionSystems = await _eggProductionSystemService.GetAllAsync();

            var terminal = await _terminalService.FindByIdAsync(_sessionManager.TerminalId!.Value);
            // The terminal's series is set on the GR document and passed to each hatchery lot.
            _terminalSeries = await _seriesService.FindByIdAsync(terminal!.SeriesId!.Value);
            // The terminal stands in a barn or in one of its locations; the barn is the building.
            _terminalBuilding = await _locationService.FindByIdAsync(terminal.LocationId!.Value);
            if (_terminalBuilding!.ParentId != null)
                _terminalBuilding = await _locationService.FindByIdAsync(_terminalBuilding.ParentId.Value);

            // Selecting the first pavilion there fires OnSelectedPavilionChanged, which loads that
            // pavilion's warehouses and products.
            await RefreshPavilions();
        }
        catch (Exception ex)
        {
            _messageDialogManager.Show(ex.Message, "Erro - StockEntryViewModel.InitializeAsync", MessageDialogButton.Ok, MessageDialogIcon.Error);
        }
    }

    private async Task RefreshPavilions()
    {
        // Pavilions are the egg-producing locations directly under the building.
        var pavilions = await _locationService.GetAllAsync(new LocationFilter { ProducesEggs = true, ParentId = _terminalBuilding?.Id });
        await _uiThreadHelper.RunOnUIThreadAsync(async () =>
        {
            Pavilions.Clear();
            foreach (var pavilion in pavilions)
                Pavilions.Add(pavilion);
            // Setting SelectedPavilion triggers OnSelectedPavilionChanged; an empty list sets it
            // to null, which also empties the warehouses and products.
            SelectedPavilion = Pavilions.FirstOrDefault();
            await Task.CompletedTask;
        });
    }

    /// <summary>
    /// A new pavilion drops the pallets entered for the old one, since their lots carry its
    /// producer code, and reloads its warehouses and products.
    /// </summary>
    partial void OnSelectedPavilionChanged(Location? value)
    {
        SelectedStockLevels.Clear();
        // The reload runs without being awaited and catches its own errors.
        _ = RefreshPavilionDataAsync(value);
    }

    private async Task RefreshPavilionDataAsync(Location? pavilion)
    {
        try
        {
            List<Location> warehouses = [];
            List<Product> products = [];
            // Cleared before the queries, so a failed lookup below leaves it null, and AddLine
            // refuses pallets until another pavilion resolves.
            _eggProductionSystem = null;
            if (pavilion != null)
            {
                // Stock locations sharing the pavilion's parent, that is, the warehouses of the
                // same barn; a pavilion without a parent uses its own children.
                warehouses = await _locationService.GetAllAsync(new LocationFilter { HasStock = true, ParentId = pavilion.ParentId ?? pavilion.Id });
                _eggProductionSystem = GetEggProductionSystem(pavilion);
                // Only raw egg products of the pavilion's production system are offered, so each
                // pallet's product agrees with the system put into its lot.
                products = await _productService.GetAllAsync(new ProductFilter
                {
                    ProductTypeIds = [_rawEggProductType!.Id!.Value],
                    EggProductionSystemId = _eggProductionSystem.Id
                });
            }

            // Warehouses and products are replaced together on the UI thread, each with its first
            // item selected, or null when empty.
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                Warehouses.Clear();
                foreach (var warehouse in warehouses)
                    Warehouses.Add(warehouse);
                SelectedWarehouse = Warehouses.FirstOrDefault();

                Products.Clear();
                foreach (var product in products)
                    Products.Add(product);
                SelectedProduct = Products.FirstOrDefault();
                await Task.CompletedTask;
            });
        }
        catch (Exception ex)
        {
            _messageDialogManager.Show(ex.Message, "Erro - StockEntryViewModel", MessageDialogButton.Ok, MessageDialogIcon.Error);
        }
    }

    /// <summary>
    /// As in the GR detail, the first digit of the pavilion's producer code is the production
    /// system's code.
    /// </summary>
    private EggProductionSystem GetEggProductionSystem(Location pavilion)
    {
        if (string.IsNullOrWhiteSpace(pavilion.EggProducerCode)) { throw new Exception("Pavilhão sem codigo de produtor"); }
        // Example: a producer code starting with 2 gives system code 2 and the system whose Code
        // is 2. A code starting with a letter throws here, and a digit with no matching system
        // makes First throw.
        if (!int.TryParse(pavilion.EggProducerCode.AsSpan(0, 1), out int eggProductionSystemCode))
        {
            throw new Exception("Codigo de produtor inválido");
        }
        return _eggProductionSystems.First(e => e.Code == eggProductionSystemCode);
    }

    /// <summary>
    /// One pallet of the selected product and quantity, its lot built from the pavilion and the
    /// lay date and its label given on save.
    /// </summary>
    [RelayCommand]
    public void AddLine()
    {
        if (SelectedPavilion == null || SelectedWarehouse == null || SelectedProduct == null || _eggProductionSystem == null)
        {
            _messageDialogManager.Show("Pavilhão, armazém ou produto vazio ou inválido", "Erro validação", MessageDialogButton.Ok, MessageDialogIcon.Error);
            return;
        }
        if (Quantity <= 0)
        {
            _messageDialogManager.Show("Quantidade inválida", "Erro validação", MessageDialogButton.Ok, MessageDialogIcon.Error);
            return;
        }

        // Quantity, Available and their base counterparts all equal the entered quantity; the
        // product's own unit serves as both unit and base unit, with a factor of 1.
        SelectedStockLevels.Add(new StockLevel
        {
            Product = SelectedProduct,
            ProductPackaging = null!,
            Location = SelectedWarehouse,
            HandlingUnit = new HandlingUnit { HandlingUnitTypeId = _palletHandlingUnitType!.Id },
            Lot = LotHelperService.CreateHatcheryLot(_hatcheryLotType!, _terminalSeries!, SelectedProduct, LayDate, _eggProductionSystem, SelectedPavilion.EggProducerCode),
            UOM = SelectedProduct.UOM,
            Quantity = Quantity,
            Available = Quantity,
            BaseUOM = SelectedProduct.UOM,
            BaseQuantity = Quantity,
            BaseAvailable = Quantity,
            UOMFactor = 1
        });
        Quantity = 0;
    }

    [RelayCommand(CanExecute = nameof(CanRemoveLine))]
    public void RemoveLine()
    {
        // Removing changes only the in-memory list; nothing is stored before Save.
        if (SelectedStockLevel != null)
            SelectedStockLevels.Remove(SelectedStockLevel);
    }

    private bool CanRemoveLine() => SelectedStockLevel != null;

    /// <summary>
    /// The GR document of the pallets entered, numbered from 1.
    /// </summary>
    public Document BuildDocument()
    {
        // Date is the moment of saving and LayDate the date chosen on screen. The document runs
        // from the selected pavilion to the selected warehouse and is created already finished.
        var document = new Document
        {
            Series = _terminalSeries!,
            SeriesId = _terminalSeries!.Id,
            DocumentType = _grDocumentType!,
            DocumentTypeId = _grDocumentType!.Id,
            DocumentStatusId = _finishedDocumentStatus!.Id,
            Date = DateTime.Now,
            LayDate = LayDate,
            OriginLocationId = SelectedPavilion!.Id,
            DestinationLocationId = SelectedWarehouse!.Id,
            DocumentLines = []
        };

        foreach (var stockLevel in SelectedStockLevels)
        {
            document.DocumentLines.Add(new DocumentLine
            {
                LineNumber = document.DocumentLines.Count + 1,
                ProductId = stockLevel.Product.Id,
                UOMId = stockLevel.Product.UOMId,
                Quantity = stockLevel.Quantity,
                DocumentLineAllocations =
                [
                    new DocumentLineAllocation
                    {
                        // Each line carries one allocation that moves the quantity from the
                        // current pavilion into the warehouse kept on the stock level, with the
                        // pallet's lot and new handling unit. That warehouse is the one selected
                        // when the pallet was added, so it can differ from the document's
                        // destination if the selection changed since.
                        OriginLocationId = SelectedPavilion.Id,
                        DestinationLocationId = stockLevel.Location.Id,
                        ProductId = stockLevel.Product.Id,
                        UOMId = stockLevel.Product.UOMId,
                        Quantity = stockLevel.Quantity,
                        Lot = stockLevel.Lot,
                        DestinationHandlingUnit = stockLevel.HandlingUnit
                    }
                ]
            });
        }

        return document;
    }

    /// <summary>
    /// Checks only what BuildDocument reads from the screen; product and quantity are not checked
    /// here because AddLine checked them for each pallet.
    /// </summary>
    private bool Validate()
    {
        if (SelectedPavilion == null)
        {
            _messageDialogManager.Show("Pavilhão vazio ou inválido", "Erro validação", MessageDialogButton.Ok, MessageDialogIcon.Error);
            return false;
        }
        if (SelectedWarehouse == null)
        {
            _messageDialogManager.Show("Armazem destino vazio ou inválido", "Erro validação", MessageDialogButton.Ok, MessageDialogIcon.Error);
            return false;
        }
        if (SelectedStockLevels.Count == 0)
        {
            _messageDialogManager.Show("Sem paletes", "Erro validação", MessageDialogButton.Ok, MessageDialogIcon.Error);
            return false;
        }
        return true;
    }

    [RelayCommand]
    public async Task Save()
    {
        if (!Validate())
            return;

        try
        {
            // BuildDocument runs inside the try, so any exception it or the save throws is shown
            // below rather than escaping the command.
            var document = await _documentService.SaveDocumentAsync(BuildDocument());
            if (_sessionManager.HasOfflineSupport)
                await _documentSynchronizer.TrySyncDocument(document.Id!.Value);

            // Only the pallets are cleared; pavilion, warehouse, product and lay date stay for the
            // next entry.
            SelectedStockLevels.Clear();
            _messageDialogManager.Show("Documento criado com sucesso", "Sucesso", MessageDialogButton.Ok, MessageDialogIcon.Success);
        }
        catch (Exception ex)
        {
            // Only the innermost exception's message is shown.
            while (ex.InnerException != null)
                ex = ex.InnerException;
            _messageDialogManager.Show("Erro: " + ex.Message, "Erro", MessageDialogButton.Ok, MessageDialogIcon.Error);
        }
    }
}
