/*
 * Drives the screen for creating, viewing, editing, duplicating, canceling and paging through
 * documents of the type coded "GR". Each line carries a product of the "rawegg" type taken from
 * one egg-producing pavilion (the origin location) into a stock location (the destination). On
 * construction it resolves its services, loads reference data through RefreshData, and then either
 * prepares a blank document or loads a stored one. The chosen pavilion drives the rest: its
 * producer code selects the egg production system that filters products, and its parent decides
 * which warehouses are offered. Picking a product on a line gives that line one allocation with a
 * new hatchery lot, allocations can be grouped onto numbered pallets, and Save copies the header
 * locations onto every allocation before validating and storing.
 */
using CloneExtensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Managers;
using Shared.Data.Entities;
using Shared.Interfaces;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text;
using Backoffice.UI.Views;
using Shared.Client.Models;
using Shared.Data.Filters;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Common.Validators;
using Shared.DI.Infrastructure;
using Shared.Services;

namespace Backoffice.UI.ViewModels
{
    public partial class DocumentGRDetailVM : ObservableObject
    {
        #region EventStore
        /// <summary>
        /// Used only in the constructor, to subscribe to product updates.
        /// </summary>
        private readonly IEntityEventStore _entityEventStore;
        #endregion

        #region Services
        /// <summary>
        /// Supplies the id of this session's terminal; RefreshTerminal reads it to find the default
        /// series.
        /// </summary>
        private readonly SessionManager _sessionManager;

        private readonly IDocumentService _documentService;
        private readonly IDocumentStatusService _documentStatusService;
        private readonly IDocumentTypeService _documentTypeService;
        private readonly IDocumentTypeDocumentStatusMappingService _documentTypeDocumentStatusMappingService;
        private readonly IEggProductionSystemService _eggProductionSystemService;
        private readonly IHandlingUnitService _handlingUnitService;
        private readonly IHandlingUnitTypeService _handlingUnitTypeService;
        private readonly ILotTypeService _lotTypeService;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly IProductService _productService;
        private readonly IProductTypeService _productTypeService;
        private readonly ISeriesService _seriesService;
        private readonly ITerminalService _terminalService;
        private readonly IUOMService _uomService;
        private readonly ILocationService _locationService;
        private readonly IUIThreadHelper _uiThreadHelper;
        #endregion

        #region Validators
        /// <summary>
        /// Checks a document entity before it is stored; a failure shows its Reason and stops Save.
        /// </summary>
        private readonly DocumentValidator _documentValidator = new DocumentValidator();
        #endregion

        #region Entities
        /// <summary>
        /// Reference entities looked up by Code in RefreshData. First throws when a code is absent,
        /// and InitializeAsync turns that into an error dialog and a close request.
        /// </summary>
        private DocumentType? _grDocumentType;
        /// <summary>
        /// Derived from the selected pavilion by RefreshEggProductionSystem, and null while no
        /// pavilion is chosen. The product search and the reference checks compare against its Id.
        /// </summary>
        private EggProductionSystem? _eggProductionSystem;
        private HandlingUnitType? _palletHandlingUnitType;
        private LotType? _hatcheryLotType;
        private ProductType? _raweggProductType;

        /// <summary>
        /// The current session's terminal and its series; that series is the default for new
        /// documents.
        /// </summary>
        private Terminal? _terminal;
        private Series? _terminalSeries;

        /// <summary>
        /// RefreshEggProductionSystem matches codes against the full production system list. The
        /// status mappings cover every document type and are filtered by the GR type id wherever
        /// they are used.
        /// </summary>
        private List<EggProductionSystem> _eggProductionSystems = new List<EggProductionSystem>();
        private List<LotType> _lotTypes = new List<LotType>();
        private List<DocumentTypeDocumentStatusMapping> _documentTypeDocumentStatusMappings = new List<DocumentTypeDocumentStatusMapping>();
        #endregion

        /// <summary>
        /// Only assigning a new DocumentModel, not changing its members, raises change notices for
        /// IsEditMode and DocumentTitle and re-queries whether Duplicate and Delete may run.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsEditMode))]
        [NotifyPropertyChangedFor(nameof(DocumentTitle))]
        [NotifyCanExecuteChangedFor(nameof(DuplicateCommand))]
        [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
        private DocumentModel documentModel = new DocumentModel();

        /// <summary>A stored document is being edited (as CanDuplicate and CanDelete read it).</summary>
        public bool IsEditMode => DocumentModel.Id != null;

        /// <summary>
        /// Pallets shown for the document: those referenced by the loaded allocations plus those
        /// added by PackLines.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<HandlingUnit> handlingUnits = new ObservableCollection<HandlingUnit>();
        /// <summary>
        /// Holds only the statuses the GR mappings mark as selectable, in mapping sort order.
        /// LoadDocumentAsync may append a non-selectable one so a stored document can display it.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<DocumentStatus> documentStatuses = new ObservableCollection<DocumentStatus>();
        /// <summary>
        /// Pavilions are locations that produce eggs. Warehouses are stock locations under the
        /// selected pavilion's parent and are rebuilt when the pavilion changes.
        /// </summary>
        [ObservableProperty]
        public ObservableCollection<Location> pavilions = new ObservableCollection<Location>();
        [ObservableProperty]
        public ObservableCollection<Location> warehouses = new ObservableCollection<Location>();
        [ObservableProperty]
        public ObservableCollection<UOM> uoms = new ObservableCollection<UOM>();
        [ObservableProperty]
        public ObservableCollection<Series> series = new ObservableCollection<Series>();

        /// <summary>
        /// Changing the selected line re-queries the RemoveLine and PackLines commands; RemoveLine
        /// runs only while a line is selected.
        /// </summary>
        [NotifyCanExecuteChangedFor(nameof(RemoveLineCommand))]
        [NotifyCanExecuteChangedFor(nameof(PackLinesCommand))]
        [ObservableProperty]
        public DocumentLineModel selectedLine;

        /// <summary>
        /// True when the loaded document's status is mapped as final for the GR type; it is passed
        /// on to the line detail dialog.
        /// </summary>
        [ObservableProperty]
        private bool isClosed;

        /// <summary>
        /// Raised to ask the view to close; the constructor also subscribes to it to silence the
        /// product update handler.
        /// </summary>
        public event Action RequestClose;

        /// <summary>
        /// Resolves the services, subscribes to product updates and starts InitializeAsync without
        /// awaiting it, so the view model is returned before its lists are filled. A null
        /// documentId opens a blank document.
        /// </summary>
        public DocumentGRDetailVM(Guid? documentId = null)
        {
            _entityEventStore = ServiceLocator.GetRequiredService<IEntityEventStore>();
            _sessionManager = ServiceLocator.GetRequiredService<SessionManager>();
            _documentService = ServiceLocator.GetRequiredService<IDocumentService>();
            _documentStatusService = ServiceLocator.GetRequiredService<IDocumentStatusService>();
            _documentTypeService = ServiceLocator.GetRequiredService<IDocumentTypeService>();
            _documentTypeDocumentStatusMappingService = ServiceLocator.GetRequiredService<IDocumentTypeDocumentStatusMappingService>();
            _handlingUnitService = ServiceLocator.GetRequiredService<IHandlingUnitService>();
            _eggProductionSystemService = ServiceLocator.GetRequiredService<IEggProductionSystemService>();
            _handlingUnitTypeService = ServiceLocator.GetRequiredService<IHandlingUnitTypeService>();
            _lotTypeService = ServiceLocator.GetRequiredService<ILotTypeService>();
            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
            _productService = ServiceLocator.GetRequiredService<IProductService>();
            _productTypeService = ServiceLocator.GetRequiredService<IProductTypeService>();
            _seriesService = ServiceLocator.GetRequiredService<ISeriesService>();
            _terminalService = ServiceLocator.GetRequiredService<ITerminalService>();
            _uomService = ServiceLocator.GetRequiredService<IUOMService>();
            _locationService = ServiceLocator.GetRequiredService<ILocationService>();
            _uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();

            // When a product is updated elsewhere, the products on the lines are fetched again. The
            // handler holds the view model only weakly and does nothing once it has asked to close.
            var weakSelf = new WeakReference<DocumentGRDetailVM>(this);
            var closed = false;
            // Because of this subscription, any close request, including Cancel and a failed
            // initialisation, turns the handler off.
            RequestClose += () => closed = true;
            _entityEventStore.RegisterHandler<EntityUpdatedEvent<Product>>((evt) =>
            {
                if (!closed && weakSelf.TryGetTarget(out var self))
                {
                    // The returned task is not awaited; RefreshLines runs its work through the UI
                    // thread helper itself.
                    self.RefreshLines();
                }
            });

            // The task is discarded because InitializeAsync catches and shows its own exceptions.
            _ = InitializeAsync(documentId);
        }

        /// <summary>
        /// RefreshData must finish first: PrepareNewDocument needs the initial status and the
        /// terminal series, and LoadDocumentAsync matches the document's status, series and
        /// pavilion against the filled lists. Any failure, such as a missing reference code or a
        /// document that cannot be found, is shown, and the screen is asked to close.
        /// </summary>
        private async Task InitializeAsync(Guid? documentId)
        {
            try
            {
                await RefreshData(); // Wait for RefreshData to complete

                if (documentId == null)
                {
                    PrepareNewDocument();
                }
                else
                {
                    await LoadDocumentAsync(documentId.Value);
                }
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show(ex.Message, "Erro interno", MessageDialogButton.OK, MessageDialogIcon.Information);
                RequestClose?.Invoke();
            }
        }

        /// <summary>
        /// Loads reference data in a fixed order, since the GR document type must be known before
        /// RefreshDocumentStatuses queries its mappings. Series, units of measure, pavilions and
        /// warehouses are then loaded together through Task.WhenAll, each through the UI thread
        /// helper.
        /// </summary>
        protected async Task RefreshData()
        {
            var documentTypes = await _documentTypeService.GetAllAsync();
            _grDocumentType = documentTypes.First(t => t.Code == "GR");

            _documentTypeDocumentStatusMappings = await _documentTypeDocumentStatusMappingService.GetAllAsync();

            var handlingUnitTypes = await _handlingUnitTypeService.GetAllAsync();
            _palletHandlingUnitType = handlingUnitTypes.First(hut => hut.Code == HandlingUnitType.Pallet);

            _lotTypes = await _lotTypeService.GetAllAsync();
            _hatcheryLotType = _lotTypes.First(lt => lt.Code == "hatchery");

            _eggProductionSystems = await _eggProductionSystemService.GetAllAsync();

            var productTypes = await _productTypeService.GetAllAsync();
            _raweggProductType = productTypes.First(pt => pt.Code == "rawegg");

            await RefreshDocumentStatuses();

            await RefreshTerminal();

            await Task.WhenAll(
                RefreshSeries(),
                RefreshUOMs(),
                RefreshPavilions(),
                RefreshWarehouses()
            );
        }

        /// <summary>
        /// Reads the first character of the pavilion's producer code as a number and picks the
        /// production system with that Code. For example, a producer code starting with "2" selects
        /// the system whose Code is 2. With no pavilion the system is cleared. An empty or blank
        /// code, a non-digit first character, or a number with no matching system throws.
        /// </summary>
        protected void RefreshEggProductionSystem()
        {
            if (DocumentModel.OriginLocation == null)
            {
                _eggProductionSystem = null;
                return;
            }

            if (string.IsNullOrWhiteSpace(DocumentModel.OriginLocation.EggProducerCode)) { throw new Exception("Pavilhão sem codigo de produtor"); }
            if (!int.TryParse(DocumentModel.OriginLocation.EggProducerCode.AsSpan(0, 1), out int eggProductionSystemCode))
            {
                throw new Exception("Codigo de produtor inválido");
            }

            _eggProductionSystem = _eggProductionSystems.First(e => e.Code == eggProductionSystemCode);
        }

        /// <summary>
        /// Fetches the GR mappings with their DocumentStatus included, keeps those that can be
        /// selected, in SortOrder, and refills the existing list in place so bound controls keep
        /// the same collection instance.
        /// </summary>
        protected async Task RefreshDocumentStatuses()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var descendantsToInclude = new[] { "DocumentStatus" };
                var documentStatusMappings = await _documentTypeDocumentStatusMappingService.GetByDocumentTypeIdAsync(_grDocumentType!.Id!.Value, descendantsToInclude);

                var availableStatuses = documentStatusMappings
                    .OrderBy(dsm => dsm.SortOrder)
                    .Where(dsm => dsm.DocumentStatus != null && dsm.CanBeSelected)
                    .Select(dsm => dsm.DocumentStatus!)
                    .ToList();

                DocumentStatuses.Clear();
                foreach (DocumentStatus documentStatus in availableStatuses)
                {
                    DocumentStatuses.Add(documentStatus);
                }
            });
        }

        /// <summary>
        /// Requires a terminal id in the session. The terminal's SeriesId then selects the series
        /// that new documents start with.
        /// </summary>
        protected async Task RefreshTerminal()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var terminal = await _terminalService.FindByIdAsync(_sessionManager.TerminalId!.Value);
                _terminal = terminal;

                var terminalSeries = await _seriesService.FindByIdAsync(_terminal.SeriesId!.Value);
                _terminalSeries = terminalSeries;
            });
        }

        /// <summary>
        /// Fetches each line's product again by id, including production system, unit, type and
        /// tracking type, one request per line in order. The fresh instance replaces the line's
        /// Product; lines without a product are left alone.
        /// </summary>
        protected async Task RefreshLines()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                foreach (DocumentLineModel documentLine in DocumentModel.DocumentLines)
                {
                    if (documentLine.Product != null)
                    {
                        var product = await _productService.FindByIdAsync(documentLine.Product.Id!.Value, new[] { nameof(Product.EggProductionSystem), nameof(Product.UOM), nameof(Product.ProductType), nameof(Product.StockTrackingType) });
                        documentLine.Product = product;
                    }
                }
            });
        }

        /// <summary>
        /// Reloads all series and reselects the model's series by id, so the selector holds an
        /// instance from the new list. If that series is gone, the model's series stays null.
        /// </summary>
        protected async Task RefreshSeries()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var series = await _seriesService.GetAllAsync();
                var selectedSeriesId = DocumentModel.Series?.Id;

                DocumentModel.Series = null;
                Series.Clear();

                foreach (var serie in series)
                {
                    Series.Add(serie);
                }

                if (selectedSeriesId != null)
                    DocumentModel.Series = Series.FirstOrDefault(s => s.Id == selectedSeriesId);
            });
        }

        protected async Task RefreshUOMs()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var uoms = await _uomService.GetAllAsync();
                Uoms.Clear();
                foreach (var uom in uoms)
                {
                    Uoms.Add(uom);
                }
            });
        }

        /// <summary>
        /// Lists the locations that produce eggs and reselects the model's pavilion by id. If none
        /// was chosen or it is no longer listed, the first pavilion is taken; with an empty list
        /// the pavilion stays null.
        /// </summary>
        protected async Task RefreshPavilions()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var filter = new LocationFilter()
                {
                    ProducesEggs = true
                };

                var availablePavilions = await _locationService.GetAllAsync(filter);

                Guid? selectedPavilionId = null;
                if (DocumentModel.OriginLocation != null)
                {
                    selectedPavilionId = DocumentModel.OriginLocation.Id;
                }

                Pavilions.Clear();
                foreach (Location pavilion in availablePavilions)
                {
                    Pavilions.Add(pavilion);
                }

                // Cleared before reselecting so the model never keeps a pavilion instance that is
                // not in Pavilions.
                DocumentModel.OriginLocation = null;
                if (selectedPavilionId != null)
                {
                    DocumentModel.OriginLocation = Pavilions.FirstOrDefault(p => p.Id == selectedPavilionId);
                }

                if (DocumentModel.OriginLocation == null && Pavilions.Count() > 0)
                {
                    DocumentModel.OriginLocation = Pavilions.FirstOrDefault();
                }
            });
        }

        /// <summary>
        /// Offers stock locations under the pavilion's parent, or under the pavilion itself when it
        /// has no parent. The destination is reselected by id, or else set to the first warehouse.
        /// With no pavilion the list is left empty and the destination is not touched.
        /// </summary>
        protected async Task RefreshWarehouses()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                Warehouses.Clear();
                if (DocumentModel.OriginLocation == null)
                {
                    return;
                }

                var filter = new LocationFilter()
                {
                    HasStock = true,
                    ParentId = (DocumentModel.OriginLocation.ParentId ?? DocumentModel.OriginLocation.Id)!.Value
                };

                var availableWarehouses = await _locationService.GetAllAsync(filter);

                Guid? selectedWarehouseId = null;
                if (DocumentModel.DestinationLocation != null)
                {
                    selectedWarehouseId = DocumentModel.DestinationLocation.Id;
                }

                // Cleared before the list is rebuilt, so a destination from another pavilion's
                // group survives only if it is listed again.
                DocumentModel.DestinationLocation = null;

                Warehouses.Clear();
                foreach (Location warehouse in availableWarehouses)
                {
                    Warehouses.Add(warehouse);
                }

                if (selectedWarehouseId != null)
                {
                    DocumentModel.DestinationLocation = Warehouses.FirstOrDefault(w => w.Id == selectedWarehouseId);
                }

                if (DocumentModel.DestinationLocation == null && Warehouses.Count() > 0)
                {
                    DocumentModel.DestinationLocation = Warehouses.FirstOrDefault();
                }
            });
        }

        /// <summary>
        /// The pavilion may change only while no line has allocations, since each allocation holds
        /// a lot built from the pavilion's producer code. The value is computed on each read, so
        /// LoadProductAsync and RemoveLine raise its change notice by hand.
        /// </summary>
        public bool CanChangePavillion
        {
            get
            {
                return !DocumentModel.DocumentLines.Any(dl => dl.DocumentLineAllocations.Count > 0);
            }
        }

        /// <summary>
        /// A stored document shows the type description and barcode; an unsaved one shows "Criar"
        /// followed by the description. Both use an empty description while the type is not yet
        /// loaded.
        /// </summary>
        public string DocumentTitle
        {
            get
            {
                if (DocumentModel.Id != null)
                {
                    return _grDocumentType?.Description + " " + DocumentModel.Barcode;
                }

                return "Criar " + _grDocumentType?.Description;
            }
        }

        /// <summary>
        /// Finds the GR mapping flagged IsInitial and returns the matching instance from
        /// DocumentStatuses. Throws if there is no such mapping or if the initial status is not
        /// among the selectable ones.
        /// </summary>
        private DocumentStatus? GetInitialDocumentStatus()
        {
            DocumentTypeDocumentStatusMapping initialDocumentStatusMapping = _documentTypeDocumentStatusMappings.First(m =>
                m.DocumentTypeId == _grDocumentType?.Id &&
                m.IsInitial
            );

            return DocumentStatuses.First(ds => ds.Id == initialDocumentStatusMapping.DocumentStatusId);
        }

        /// <summary>
        /// Replaces the model with a blank one dated today, with the initial status and the
        /// terminal's series taken from the Series list. The pavilion starts empty; choosing one
        /// triggers the handler attached below.
        /// </summary>
        private void PrepareNewDocument()
        {
            DocumentModel = new DocumentModel()
            {
                Date = DateTime.Today,
                LayDate = DateTime.Today,
                DocumentType = _grDocumentType,
                DocumentStatus = GetInitialDocumentStatus(),
                Series = Series.FirstOrDefault(s => s.Id == _terminalSeries!.Id)
            };

            // Attached after the model is built, so the initial values do not trigger the pavilion
            // handler.
            DocumentModel.PropertyChanged += DocumentModel_PropertyChanged;

            // Reopens editing even when the previous document was final.
            IsClosed = false;
        }

        /// <summary>
        /// Copies the current document into a new unsaved one. Document and line ids are cleared
        /// and allocations are dropped, so the lines lose their lots and pallets. Date and status
        /// are reset, and the other values are carried over as GetDocument returns them.
        /// </summary>
        private void DuplicateDocument()
        {
            Document document = DocumentModel.GetDocument();
            document.Id = null;
            foreach (DocumentLine documentLine in document.DocumentLines ?? new List<DocumentLine>())
            {
                documentLine.Id = null;
                documentLine.DocumentLineAllocations = new List<DocumentLineAllocation>();
            }

            DocumentModel = new DocumentModel(document);
            DocumentModel.Date = DateTime.Today;
            DocumentModel.DocumentStatus = GetInitialDocumentStatus();

            IsClosed = false;

            DocumentModel.PropertyChanged += DocumentModel_PropertyChanged;
        }

        /// <summary>
        /// Fetches the document with the listed related entities, rebuilds the model and rebinds
        /// its related entities to the list instances. Throws when the document is missing or has
        /// no line collection. It also reloads the pallets the allocations point to and sets
        /// IsClosed from the status mapping.
        /// </summary>
        private async Task LoadDocumentAsync(Guid documentId)
        {
            string[] descendantsToInclude = [
                "DocumentType",
                "DocumentStatus",
                "DestinationLocation",
                "OriginLocation",
                "DocumentLines",
                "DocumentLines.Product",
                "DocumentLines.Product.ProductType",
                "DocumentLines.Product.StockTrackingType",
                "DocumentLines.UOM",
                "DocumentLines.DocumentLineAllocations",
                "DocumentLines.DocumentLineAllocations.Product",
                "DocumentLines.DocumentLineAllocations.Product.ProductType",
                "DocumentLines.DocumentLineAllocations.Product.StockTrackingType",
                "DocumentLines.DocumentLineAllocations.Lot",
                "DocumentLines.DocumentLineAllocations.DestinationHandlingUnit",
                "DocumentLines.DocumentLineAllocations.UOM"
                ];

            Document? document = await _documentService.FindByIdAsync(documentId, descendantsToInclude);
            if (document == null)
            {
                throw new Exception("Documento não encontrado");
            }

            if (document.DocumentLines == null)
            {
                throw new Exception("Documento sem linhas");
            }

            DocumentModel = new DocumentModel(document);
            // The handler is attached after OriginLocation is reassigned below. That assignment
            // is followed by recomputing _eggProductionSystem and awaiting the warehouse reload.
            // Reference lookups on the loaded document depend on that production system.

            // Related entities are swapped for the instances held in the bound lists so the
            // selectors match them. A value missing from its list becomes null, for example a
            // pavilion that no longer produces eggs. A status that cannot be selected (canceled)
            // is added to the list to show it, as the GT screen does.
            var documentStatus = DocumentStatuses.FirstOrDefault(ds => ds.Id == DocumentModel.DocumentStatusId);
            if (documentStatus == null && DocumentModel.DocumentStatus != null) DocumentStatuses.Add(documentStatus = DocumentModel.DocumentStatus);
            DocumentModel.DocumentStatus = documentStatus;
            DocumentModel.Series = Series.FirstOrDefault(s => s.Id == DocumentModel.SeriesId);

            DocumentModel.OriginLocation = Pavilions.FirstOrDefault(l => l.Id == DocumentModel.OriginLocationId);
            RefreshEggProductionSystem();
            await RefreshWarehouses();
            DocumentModel.PropertyChanged += DocumentModel_PropertyChanged;
            // Runs after the handler is attached, which does not matter here because the handler
            // reacts only to OriginLocation.
            DocumentModel.DestinationLocation = Warehouses.FirstOrDefault(l => l.Id == DocumentModel.DestinationLocationId);

            // Pallet ids are gathered from the entity's allocations, not from the model; an id
            // repeats when several allocations share a pallet.
            List<Guid> handlingUnitIds = document.DocumentLines
                    .SelectMany(dl => dl.DocumentLineAllocations ?? new List<DocumentLineAllocation>())
                    .Where(dla => dla.DestinationHandlingUnitId != null)
                    .Select(dla => (Guid)dla.DestinationHandlingUnitId!)
                    .ToList();

            // Replaces the displayed pallets, dropping any unsaved ones from the previous
            // document.
            List<HandlingUnit> handlingUnits = await _handlingUnitService.GetByIdsAsync(handlingUnitIds);
            HandlingUnits.Clear();
            foreach (HandlingUnit handlingUnit in handlingUnits)
            {
                HandlingUnits.Add(handlingUnit);
            }

            // Throws when the GR type has no mapping for this status; otherwise IsClosed follows
            // that mapping's IsFinal flag.
            DocumentTypeDocumentStatusMapping finalDocumentStatusMapping = _documentTypeDocumentStatusMappings.First(m => m.DocumentTypeId == _grDocumentType?.Id && m.DocumentStatusId == DocumentModel.DocumentStatusId);
            IsClosed = finalDocumentStatusMapping.IsFinal;
        }

        /// <summary>
        /// Reacts only to pavilion changes. The production system is recomputed synchronously, and
        /// the warehouse reload is started without being awaited.
        /// </summary>
        private void DocumentModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DocumentModel.OriginLocation))
            {
                RefreshEggProductionSystem();
                RefreshWarehouses();
            }
        }

        /// <summary>
        /// Checks the reference typed on the selected line. A blank reference opens the product
        /// search limited to the rawegg type and the current production system, and an unchanged
        /// reference keeps the current product. Otherwise the product must exist, be of the rawegg
        /// type and belong to the current production system. Returns false when there is no line or
        /// pavilion or the reference is rejected, and true otherwise, including when the search is
        /// dismissed.
        /// </summary>
        public async Task<bool> OnReferenceLostFocus()
        {
            if (SelectedLine == null) { return false; }

            // In case the user selects a reference without selecting a pavilion.
            if (DocumentModel.OriginLocation == null) { return false; }

            if (string.IsNullOrWhiteSpace(SelectedLine.ProductReference))
            {
                ProductFilter productFilter = new ProductFilter()
                {
                    EggProductionSystemId = _eggProductionSystem?.Id,
                    ProductTypeIds = new List<Guid>(1) { _raweggProductType!.Id!.Value }
                };

                ProductSearchWindow productSearchWindow = new ProductSearchWindow(productFilter);
                bool? result = productSearchWindow.ShowDialog();

                if (result != true || productSearchWindow.Result == null)
                {
                    return true;
                }

                await LoadProductAsync(SelectedLine, productSearchWindow.Result.Id!.Value);
                return true;
            }

            // A line without a product compares against an empty string, which the blank check
            // above has already handled, so this matches only an unchanged product.
            if (SelectedLine.ProductReference == (SelectedLine.Product?.Reference ?? ""))
            {
                return true;
            }

            // Only the UOM is included here, because LoadProductAsync fetches the product again
            // with the full includes.
            Product? newProduct = await _productService.FindByReferenceAsync(SelectedLine.ProductReference, [nameof(Product.UOM)]);
            if (newProduct == null)
            {
                return false;
            }

            if (newProduct.ProductTypeId != _raweggProductType?.Id)
            {
                return false;
            }

            if (newProduct.EggProductionSystemId != _eggProductionSystem?.Id)
            {
                return false;
            }

            await LoadProductAsync(SelectedLine, newProduct.Id!.Value);

            return true;
        }

        /// <summary>
        /// Loads the product with its related entities, sets it on the line, and replaces the
        /// line's allocations with a single one that takes the line's quantity and unit from the
        /// pavilion. Its lot is a new hatchery lot built from the series, product, lay date,
        /// production system and producer code. Expects a pavilion, a lay date and a line unit to
        /// be set and the product to be found. A zero quantity here is filled in later by
        /// QuantityLostFocus.
        /// </summary>
        public async Task LoadProductAsync(DocumentLineModel documentLine, Guid productId)
        {
            // Load product
            string[] descendantsToInclude = { nameof(Product.EggProductionSystem), nameof(Product.UOM), nameof(Product.ProductType), nameof(Product.StockTrackingType) };
            Product? product = await _productService.FindByIdAsync(productId, descendantsToInclude);
            documentLine.Product = product;

            // Add allocation
            documentLine.DocumentLineAllocations.Clear();
            documentLine.DocumentLineAllocations.Add(new DocumentLineAllocationModel()
            {
                OriginLocationId = DocumentModel.OriginLocation!.Id,
                Product = product!,
                Quantity = documentLine.Quantity,
                UOM = documentLine.UOM!,
                Lot = LotHelperService.CreateHatcheryLot(_hatcheryLotType, DocumentModel.Series, product!, DocumentModel.LayDate!.Value, product!.EggProductionSystem!, DocumentModel.OriginLocation!.EggProducerCode!)
            });

            // Allocations now exist, so pavilion changes become locked.
            OnPropertyChanged(nameof(CanChangePavillion));
        }

        /// <summary>
        /// Set only while RemoveLine runs, so QuantityLostFocus does nothing while lines and
        /// selection are changing.
        /// </summary>
        private bool _isRemovingLine;

        /// <summary>
        /// Copies the line quantity onto its single allocation when that allocation has no positive
        /// quantity yet. For example, picking a product before typing 30 leaves the allocation at
        /// 0, and leaving the quantity field then sets it to 30. Lines with zero quantity, or with
        /// zero or several allocations, are skipped. Once the allocation is positive, later
        /// quantity changes are not copied.
        /// </summary>
        [RelayCommand]
        private void QuantityLostFocus()
        {
            if (_isRemovingLine) return;
            if (SelectedLine == null) return;
            if (SelectedLine.Quantity == 0 || SelectedLine.DocumentLineAllocations.Count != 1) return;

            DocumentLineAllocationModel documentLineAllocation = SelectedLine.DocumentLineAllocations[0];
            if (documentLineAllocation.Quantity > 0) return;

            documentLineAllocation.Quantity = SelectedLine.Quantity;
        }

        /// <summary>
        /// Opens the line detail dialog on a clone of the line, so canceling leaves the model
        /// untouched. On confirmation the line is replaced at its index by a model built from the
        /// result; nothing happens if the line has left the list meanwhile.
        /// </summary>
        [RelayCommand]
        public void LineDetails(DocumentLineModel? selectedLineModel)
        {
            if (selectedLineModel == null || DocumentModel.OriginLocation == null) return;

            DocumentLine initialState = selectedLineModel.GetDocumentLine().GetClone();

            // Snapshot of the pallets before the dialog; any of them missing from HandlingUnits
            // after a confirmed dialog is added back.
            List<HandlingUnit> initialHandlingUnits = HandlingUnits.ToList();

            DocumentLineDetailDialog w = new DocumentLineDetailDialog(_grDocumentType!.OperationType!, IsClosed, DocumentModel.Series!, initialState, HandlingUnits.ToList(), DocumentModel.LayDate, DocumentModel.OriginLocation!.EggProducerCode!, DocumentModel.OriginLocation);
            bool? result = w.ShowDialog();

            if (result != true || w.Result == null)
            {
                return;
            }

            int index = DocumentModel.DocumentLines.IndexOf(selectedLineModel!);
            if (index < 0)
            {
                return;
            }

            foreach (HandlingUnit handlingUnit in initialHandlingUnits)
            {
                if (HandlingUnits.Contains(handlingUnit) == false)
                {
                    HandlingUnits.Add(handlingUnit);
                }
            }

            DocumentLineModel documentLineModel = new DocumentLineModel(w.Result);
            DocumentModel.DocumentLines.RemoveAt(index);
            DocumentModel.DocumentLines.Insert(index, documentLineModel);
        }

        /// <summary>
        /// Adds a fresh line when the user moves past the last one; the result is always true.
        /// </summary>
        public async Task<bool> OnEndOfLine()
        {
            await AddLine();
            return true;
        }

        /// <summary>
        /// Appends an empty line and selects it; a line still without a product is dropped on Save.
        /// </summary>
        [RelayCommand]
        public async Task AddLine()
        {
            var documentLine = new DocumentLineModel();

            DocumentModel.DocumentLines.Add(documentLine);
            this.SelectedLine = documentLine;

            await Task.CompletedTask;
        }

        /// <summary>
        /// Puts every allocation that has no pallet onto one new pallet. The counter continues from
        /// the highest unsaved pallet: with unsaved counters 1 and 2, the new pallet gets 3 and the
        /// label "PAL0003". Stored pallets are ignored, so with none unsaved the counter is 1.
        /// Shows an error when every allocation already has a pallet.
        /// </summary>
        [RelayCommand]
        public void PackLines()
        {
            List<DocumentLineAllocationModel> allocationsWithoutHandlingUnit = DocumentModel.DocumentLines.SelectMany(dl => dl.DocumentLineAllocations).Where(dla => dla.DestinationHandlingUnit == null).ToList();
            if (allocationsWithoutHandlingUnit.Count() == 0)
            {
                _messageDialogManager.Show("Não existem produtos para paletizar", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return;
            }

            // Max over an empty sequence of int? yields null, which GetValueOrDefault turns into
            // 0.
            int nextCounter = HandlingUnits.Where(hu => hu.Id == null).Select(hu => (int?)hu.Counter).Max().GetValueOrDefault() + 1;

            var handlingUnit = new HandlingUnit()
            {
                HandlingUnitTypeId = _palletHandlingUnitType!.Id,
                Counter = nextCounter,
                LabelCode = "PAL" + nextCounter.ToString("D4")
            };
            HandlingUnits.Add(handlingUnit);

            foreach (DocumentLineAllocationModel documentLineAllocation in allocationsWithoutHandlingUnit)
            {
                documentLineAllocation.DestinationHandlingUnit = handlingUnit;
            }
        }
        /// <summary>
        /// True while any allocation lacks a pallet.
        /// </summary>
        public bool CanPackLines()
        {
            return DocumentModel.DocumentLines.SelectMany(dl => dl.DocumentLineAllocations).Where(dla => dla.DestinationHandlingUnit == null).Any();
        }

        /// <summary>
        /// Removes the selected line and selects the one now at the same index, or the new last
        /// line when the removed one was last. For example, removing the third of three lines
        /// selects the second; removing the only line selects nothing new.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanRemoveLine))]
        public void RemoveLine()
        {
            if (SelectedLine == null) return;

            _isRemovingLine = true;
            try
            {
                var oldIndex = this.DocumentModel.DocumentLines.IndexOf(SelectedLine);
                this.DocumentModel.DocumentLines.Remove(SelectedLine);

                if (oldIndex > this.DocumentModel.DocumentLines.Count - 1)
                {
                    oldIndex = this.DocumentModel.DocumentLines.Count - 1;
                }

                if (oldIndex >= 0)
                {
                    this.SelectedLine = this.DocumentModel.DocumentLines[oldIndex];
                }

                // Removing a line may drop the last allocation, which unlocks the pavilion.
                OnPropertyChanged(nameof(CanChangePavillion));
            }
            finally
            {
                _isRemovingLine = false;
            }
        }

        private bool CanRemoveLine()
        {
            return SelectedLine != null;
        }

        [RelayCommand]
        public async Task GridDoubleClick(DocumentLine selectedLine)
        {
            await Task.CompletedTask;
        }

        /// <summary>
        /// Also sets the closed flag that the product update handler checks.
        /// </summary>
        [RelayCommand]
        public void Cancel()
        {
            RequestClose?.Invoke();
        }

        /// <summary>
        /// Returns true if validation was successful
        /// </summary>
        protected bool Validate(Document document)
        {
            var validationResult = _documentValidator.Validate(document);

            if (!validationResult.IsValid)
            {
                _messageDialogManager.Show(validationResult.Reason, "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies the header pavilion and destination onto every allocation, then drops lines
        /// without a product before validating. The success message is chosen by whether the entity
        /// had an id before saving. After storing, the document is reloaded by the returned id, so
        /// the screen shows the stored ids and status.
        /// </summary>
        [RelayCommand]
        public async Task Save()
        {
            foreach (DocumentLineModel documentLine in DocumentModel.DocumentLines)
            {
                foreach (DocumentLineAllocationModel documentLineAllocation in documentLine.DocumentLineAllocations)
                {
                    documentLineAllocation.OriginLocation = DocumentModel.OriginLocation!;
                    documentLineAllocation.DestinationLocation = DocumentModel.DestinationLocation!;
                }
            }

            Document document = DocumentModel.GetDocument();
            document.DocumentLines = document.DocumentLines!.Where(dl => dl.Product != null).ToList();

            if (Validate(document) == false) return;

            string message;
            if (document.Id == null)
            {
                message = $"Registo Criado!";
            }
            else
            {
                message = $"Registo Atualizado!";
            }

            try
            {
                document = await _documentService.SaveDocumentAsync(document);
                await LoadDocumentAsync(document.Id!.Value);

                _messageDialogManager.Show(message, "Successo", MessageDialogButton.OK, MessageDialogIcon.Success);
            }
            catch (Exception ex)
            {
                // Build a full error message including inner exceptions
                var messageBuilder = new StringBuilder();
                // Walks the exception chain, adding one message per line.
                while (ex != null)
                {
                    messageBuilder.AppendLine(ex.Message);
                    ex = ex.InnerException;
                }

                _messageDialogManager.Show("Erro: " + messageBuilder?.ToString(), "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
            }
        }

        [RelayCommand]
        private void New()
        {
            PrepareNewDocument();
        }
        
        /// <summary>
        /// Duplicate and Delete need a stored document; both are re-queried whenever DocumentModel
        /// is replaced.
        /// </summary>
        private bool CanDuplicate()
        {
            return DocumentModel.Id != null;
        }

        [RelayCommand(CanExecute = nameof(CanDuplicate))]
        private void Duplicate()
        {
            DuplicateDocument();
        }

        private bool CanDelete()
        {
            return DocumentModel.Id != null;
        }

        /// <summary>
        /// After confirmation, the stored document's status is set to "canceled", the document is
        /// reloaded, and then the screen switches to a blank new document. Errors are shown and
        /// leave the current document open.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanDelete))]
        private async Task Delete()
        {
            if (DocumentModel.Id == null)
            {
                return;
            }

            if (_messageDialogManager.Show("Tem a certeza que quer cancelar este documento?", "Confirmação", MessageDialogButton.YesNo, MessageDialogIcon.Warning) != MessageDialogResult.Yes)
            {
                return;
            }

            try
            {
                await _documentService.SetDocumentStatusAsync(DocumentModel.Id!.Value, "canceled");

                await LoadDocumentAsync(DocumentModel.Id!.Value);
                PrepareNewDocument();
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show("Erro ao cancelar documento: " + ex.Message, "Cancelar Documento", MessageDialogButton.OK, MessageDialogIcon.Error);
            }
        }

        /// <summary>
        /// First and Last fetch the first or last GR document of the selected series and load it
        /// unless it is already shown; they also work from an unsaved document.
        /// </summary>
        [RelayCommand]
        private async Task First()
        {
            if (_grDocumentType == null || DocumentModel.Series == null)
            {
                return;
            }

            Document? document = await _documentService.GetFirstAsync(_grDocumentType.Id!.Value, DocumentModel.Series.Id!.Value);
            if (document == null || document.Id == DocumentModel.Id)
            {
                return;
            }

            await LoadDocumentAsync(document.Id!.Value);
        }

        /// <summary>
        /// Next and Previous need a stored document, whose id is the reference point within the
        /// type and series.
        /// </summary>
        [RelayCommand]
        private async Task Next()
        {
            if (DocumentModel.Id == null)
            {
                return;
            }

            if (_grDocumentType == null || DocumentModel.Series == null)
            {
                return;
            }

            Document? document = await _documentService.GetNextAsync(_grDocumentType.Id!.Value, DocumentModel.Series.Id!.Value, DocumentModel.Id!.Value);
            if (document == null || document.Id == DocumentModel.Id)
            {
                return;
            }

            await LoadDocumentAsync(document.Id!.Value);
        }

        [RelayCommand]
        private async Task Previous()
        {
            if (DocumentModel.Id == null)
            {
                return;
            }

            if (_grDocumentType == null || DocumentModel.Series == null)
            {
                return;
            }

            Document? document = await _documentService.GetPreviousAsync(_grDocumentType.Id!.Value, DocumentModel.Series.Id!.Value, DocumentModel.Id!.Value);
            if (document == null || document.Id == DocumentModel.Id)
            {
                return;
            }

            await LoadDocumentAsync(document.Id!.Value);
        }

        [RelayCommand]
        private async Task Last()
        {
            if (_grDocumentType == null || DocumentModel.Series == null)
            {
                return;
            }

            Document? document = await _documentService.GetLastAsync(_grDocumentType.Id!.Value, DocumentModel.Series.Id!.Value);
            if (document == null || document.Id == DocumentModel.Id)
            {
                return;
            }

            await LoadDocumentAsync(document.Id!.Value);
        }
    }
}
