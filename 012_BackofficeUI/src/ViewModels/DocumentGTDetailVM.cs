/*
 * Drives the detail screen for documents of the document type whose code is "GT": it creates,
 * loads, edits, saves, cancels and steps through them. The constructor resolves every service from
 * ServiceLocator and starts InitializeAsync. InitializeAsync runs RefreshData first, because the
 * reference lists and cached types it fills are what PrepareNewDocument and LoadDocumentAsync
 * read. It then either starts a new document or loads a stored one. LoadDocumentAsync,
 * PrepareNewDocument and DuplicateDocument each replace DocumentModel with a new instance and
 * subscribe DocumentModel_PropertyChanged to it. That handler flags HasChanges and rebuilds the
 * destination list when the origin changes. The line commands (add, remove, pack, details) work on
 * DocumentModel.DocumentLines and the shared HandlingUnits collection, which Save sends to the
 * document service.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Backoffice.UI.Views;
using CloneExtensions;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Managers;
using Shared.Client.Models;
using Shared.Common;
using Shared.Common.Validators;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.Data.Enums;
using Shared.Data.Filters;
using Shared.DI.Infrastructure;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Backoffice.UI.ViewModels
{
    public partial class DocumentGTDetailVM : CommunityToolkit.Mvvm.ComponentModel.ObservableObject
    {
        /// <summary>
        /// Used only by Validate, which runs it on the Document built in Save before anything is
        /// sent to the service.
        /// </summary>
        private readonly DocumentValidator _documentValidator = new DocumentValidator();

        private readonly IEntityEventStore _entityEventStore;
        private readonly SessionManager _sessionManager;
        private readonly IDocumentService _documentService;
        private readonly IDocumentStatusService _documentStatusService;
        private readonly IDocumentTypeService _documentTypeService;
        private readonly IDocumentTypeDocumentStatusMappingService _documentTypeDocumentStatusMappingService;
        private readonly IDriverService _driverService;
        private readonly IHandlingUnitService _handlingUnitService;
        private readonly IHandlingUnitTypeService _handlingUnitTypeService;
        private readonly ILocationService _locationService;
        private readonly ILotTypeService _lotTypeService;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly IProductService _productService;
        private readonly IProductTypeService _productTypeService;
        private readonly ISeriesService _seriesService;
        private readonly ITerminalService _terminalService;
        private readonly IUIThreadHelper _uiThreadHelper;
        private readonly IUOMService _uomService;
        private readonly IVehicleService _vehicleService;

        /// <summary>
        /// Filled by RefreshData from the document type with Code "GT". First throws when there is
        /// none, and InitializeAsync reports that and closes. DocumentTitle, the status mapping
        /// lookups and the navigation commands all read this value.
        /// </summary>
        private DocumentType _gtDocumentType;
        private List<LotType> _lotTypes = new List<LotType>();
        /// <summary>
        /// Holds the mappings of every document type. Each lookup here narrows them by
        /// _gtDocumentType.Id together with a status Id or the IsInitial flag.
        /// </summary>
        private List<DocumentTypeDocumentStatusMapping> _documentTypeDocumentStatusMappings = new List<DocumentTypeDocumentStatusMapping>();
        /// <summary>
        /// PackLines gives every new handling unit the Id of this type.
        /// </summary>
        private HandlingUnitType _palletHandlingUnitType;
        /// <summary>
        /// Set once in RefreshData. First throws if no lot type with code "hatchery" exists, which
        /// makes initialization fail.
        /// </summary>
        private LotType _hatcheryLotType;
        private ProductType _raweggProductType;
        /// <summary>
        /// Set by RefreshTerminal from the session's terminal. PrepareNewDocument reads
        /// _terminalSeries to choose the default series of a new document.
        /// </summary>
        private Terminal _terminal;
        private Location _terminalBuilding;
        private Series _terminalSeries;

        /// <summary>
        /// Replaced as a whole rather than edited in place. Every replacement re-evaluates whether
        /// Duplicate and Delete can run, and raises IsEditMode and DocumentTitle so the view
        /// re-reads them.
        /// </summary>
        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        [CommunityToolkit.Mvvm.ComponentModel.NotifyCanExecuteChangedFor(nameof(DuplicateCommand))]
        [CommunityToolkit.Mvvm.ComponentModel.NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
        [CommunityToolkit.Mvvm.ComponentModel.NotifyPropertyChangedFor(nameof(IsEditMode))]
        [CommunityToolkit.Mvvm.ComponentModel.NotifyPropertyChangedFor(nameof(DocumentTitle))]
        private DocumentModel documentModel = new DocumentModel();

        /// <summary>A stored document is being edited (as CanDuplicate and CanDelete read it).</summary>
        public bool IsEditMode => DocumentModel.Id != null;
        /// <summary>
        /// Uses the same test as IsEditMode: only a document that already has an Id can be
        /// duplicated.
        /// </summary>
        private bool CanDuplicate() => DocumentModel.Id != null;

        /// <summary>
        /// Holds the destination handling units of the document's allocations. LoadDocumentAsync
        /// fills it from the server. PackLines adds new pallets with no Id, and LineDetails adds
        /// the units that the line dialog appended to the list it was given.
        /// </summary>
        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        private System.Collections.ObjectModel.ObservableCollection<HandlingUnit> handlingUnits = new ObservableCollection<HandlingUnit>();

        /// <summary>
        /// Holds the statuses offered for selection, in mapping SortOrder. LoadDocumentAsync may
        /// append the document's own status when that status is not selectable, so it can still be
        /// shown.
        /// </summary>
        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        private System.Collections.ObjectModel.ObservableCollection<DocumentStatus> documentStatuses = new ObservableCollection<DocumentStatus>();

        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        public System.Collections.ObjectModel.ObservableCollection<Driver> drivers = new ObservableCollection<Driver>();

        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        public System.Collections.ObjectModel.ObservableCollection<Vehicle> vehicles = new ObservableCollection<Vehicle>();

        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        public System.Collections.ObjectModel.ObservableCollection<Location> originLocations = new ObservableCollection<Location>();

        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        public System.Collections.ObjectModel.ObservableCollection<Location> destinationLocations = new ObservableCollection<Location>();

        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        public System.Collections.Generic.List<UOM> uoms = new List<UOM>();

        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        public System.Collections.Generic.List<Series> series = new List<Series>();

        /// <summary>
        /// Changing the selected line re-evaluates RemoveLine, whose CanRemoveLine needs a
        /// selection. It also re-evaluates the pack command.
        /// </summary>
        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        [CommunityToolkit.Mvvm.ComponentModel.NotifyCanExecuteChangedFor(nameof(RemoveLineCommand), nameof(PackLinesCommand))]
        public DocumentLineModel selectedLine;

        /// <summary>
        /// LoadDocumentAsync sets this from the IsFinal flag of the mapping for the type and
        /// current status. New and duplicated documents reset it to false. LineDetails passes it to
        /// the line dialog.
        /// </summary>
        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        private bool isClosed;

        /// <summary>
        /// Set to true by DocumentModel_PropertyChanged on any property change of the current
        /// model. Each change re-evaluates the Save command.
        /// </summary>
        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        [CommunityToolkit.Mvvm.ComponentModel.NotifyCanExecuteChangedFor(nameof(SaveCommand))]
        private bool hasChanges;

        private System.Collections.ObjectModel.ObservableCollection<Document> SourceDocuments = new System.Collections.ObjectModel.ObservableCollection<Document>();

        /// <summary>
        /// A null documentId opens the screen on a new document. Otherwise the document with that
        /// Id is loaded.
        /// </summary>
        public DocumentGTDetailVM(Guid? documentId = null)
        {
            _entityEventStore = ServiceLocator.GetRequiredService<IEntityEventStore>();
            _sessionManager = ServiceLocator.GetRequiredService<SessionManager>();
            _documentService = ServiceLocator.GetRequiredService<IDocumentService>();
            _documentStatusService = ServiceLocator.GetRequiredService<IDocumentStatusService>();
            _documentTypeService = ServiceLocator.GetRequiredService<IDocumentTypeService>();
            _documentTypeDocumentStatusMappingService = ServiceLocator.GetRequiredService<IDocumentTypeDocumentStatusMappingService>();
            _driverService = ServiceLocator.GetRequiredService<IDriverService>();
            _handlingUnitService = ServiceLocator.GetRequiredService<IHandlingUnitService>();
            _handlingUnitTypeService = ServiceLocator.GetRequiredService<IHandlingUnitTypeService>();
            _locationService = ServiceLocator.GetRequiredService<ILocationService>();
            _lotTypeService = ServiceLocator.GetRequiredService<ILotTypeService>();
            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
            _productService = ServiceLocator.GetRequiredService<IProductService>();
            _productTypeService = ServiceLocator.GetRequiredService<IProductTypeService>();
            _seriesService = ServiceLocator.GetRequiredService<ISeriesService>();
            _terminalService = ServiceLocator.GetRequiredService<ITerminalService>();
            _uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();
            _uomService = ServiceLocator.GetRequiredService<IUOMService>();
            _vehicleService = ServiceLocator.GetRequiredService<IVehicleService>();

            // When a product is updated elsewhere, the products on the lines are fetched again so
            // their data stays current. The handler holds the view model only weakly and does
            // nothing once it has asked to close.
            var weakSelf = new WeakReference<DocumentGTDetailVM>(this);
            // Both lambdas capture this local. It turns true when RequestClose is raised, for
            // example by Cancel or after a failed initialization.
            var closed = false;
            RequestClose += () => closed = true;
            // The handler reacts to an update of any product, not only products on this document's
            // lines. Each such event refetches the product of every line.
            _entityEventStore.RegisterHandler<EntityUpdatedEvent<Product>>(_ =>
            {
                if (!closed && weakSelf.TryGetTarget(out var self))
                {
                    self.RefreshLines();
                }
            });

            // Started without being awaited, so the constructor returns before any data arrives.
            // Exceptions are caught and shown inside InitializeAsync.
            InitializeAsync(documentId);
        }

        public System.Windows.Window Window { get; set; }

        /// <summary>
        /// A stored document gives the type description, a space and the barcode, for example
        /// "&lt;description&gt; 123". A new one gives "Criar " followed by the description. While
        /// the type is not loaded, the description part concatenates as an empty string.
        /// </summary>
        public string DocumentTitle
        {
            get
            {
                if (DocumentModel.Id is not null)
                {
                    return _gtDocumentType?.Description + " " + DocumentModel.Barcode;
                }

                return "Criar " + _gtDocumentType?.Description;
            }
        }

        private async Task InitializeAsync(Guid? documentId)
        {
            try
            {
                // Must finish before either branch below: PrepareNewDocument needs the status
                // mappings, DocumentStatuses and _terminalSeries, and LoadDocumentAsync matches
                // the document's references against the lookup lists.
                await RefreshData();

                if (documentId == null)
                {
                    PrepareNewDocument();
                    return;
                }

                await LoadDocumentAsync(documentId!.Value);
            }
            catch (Exception ex)
            {
                // Any failure ends up here, such as a missing "GT" type, a document that was not
                // found, or a missing terminal series. The message is shown and the view is asked
                // to close.
                _messageDialogManager.Show(ex.Message, "Erro interno", MessageDialogButton.Ok, MessageDialogIcon.None);
                RequestClose?.Invoke();
            }
        }

        /// <summary>
        /// The order matters. The cached types come first because RefreshDocumentStatuses reads
        /// _gtDocumentType.Id. The terminal is loaded before the independent lists, which then load
        /// concurrently. Each First call throws InvalidOperationException when no entity has the
        /// expected code.
        /// </summary>
        protected async Task RefreshData()
        {
            _gtDocumentType = (await _documentTypeService.GetAllAsync(null, false)).First(t => t.Code == "GT");
            _documentTypeDocumentStatusMappings = await _documentTypeDocumentStatusMappingService.GetAllAsync(null, false);
            _palletHandlingUnitType = (await _handlingUnitTypeService.GetAllAsync(null, false)).First(hut => hut.Code == HandlingUnitType.Pallet);
            _lotTypes = await _lotTypeService.GetAllAsync(null, false);
            _hatcheryLotType = _lotTypes.First(lt => lt.Code == "hatchery");
            _raweggProductType = (await _productTypeService.GetAllAsync(null, false)).First(pt => pt.Code == "rawegg");

            await RefreshDocumentStatuses();

            await RefreshTerminal();

            await Task.WhenAll(
                RefreshSeries(),
                RefreshDrivers(),
                RefreshVehicles(),
                RefreshUOMs(),
                RefreshDestinationLocations(),
                RefreshOriginLocations());
        }

        /// <summary>
        /// The include paths tell the service which related entities to load with the document,
        /// down to the products, units and handling units of each allocation. Any exception thrown
        /// here reaches the caller: InitializeAsync, Save and Delete catch it, while the navigation
        /// commands do not.
        /// </summary>
        public async Task LoadDocumentAsync(Guid documentId)
        {
            var includes = new string[]
            {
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
                "DocumentLines.DocumentLineAllocations.DestinationHandlingUnit",
                "DocumentLines.DocumentLineAllocations.Lot",
                "DocumentLines.DocumentLineAllocations.OriginHandlingUnit",
                "DocumentLines.DocumentLineAllocations.OriginLocation",
                "DocumentLines.DocumentLineAllocations.Product.ProductType",
                "DocumentLines.DocumentLineAllocations.Product.StockTrackingType",
                "DocumentLines.DocumentLineAllocations.UOM",
                "PackagingMaterialAllocations",
                "PackagingMaterialAllocations.DestinationLocation",
                "PackagingMaterialAllocations.DestinationHandlingUnit",
                "PackagingMaterialAllocations.Lot",
                "PackagingMaterialAllocations.OriginLocation",
                "PackagingMaterialAllocations.OriginHandlingUnit",
                "PackagingMaterialAllocations.Product.ProductType",
                "PackagingMaterialAllocations.Product.StockTrackingType",
                "PackagingMaterialAllocations.UOM"
            };

            var document = await _documentService.FindByIdAsync(documentId, includes);

            if (document is null)
            {
                // InitializeAsync turns this into an error dialog and closes the view. Delete
                // shows it as a cancel failure.
                throw new Exception("Documento não encontrado");
            }

            if (document.DocumentLines is null)
            {
                throw new Exception("Documento sem linhas");
            }

            DocumentModel = new DocumentModel(document);

            // Points the model at the instance already held in DocumentStatuses, so a selector
            // bound to that list finds its selected item. A status outside the list, such as one
            // whose mapping has CanBeSelected false, is appended instead. It then stays in the
            // list for later loads.
            if (DocumentModel.DocumentStatus != null)
            {
                var status = DocumentStatuses.FirstOrDefault(ds => ds.Id == DocumentModel.DocumentStatusId);
                if (status is null)
                {
                    DocumentStatuses.Add(DocumentModel.DocumentStatus);
                }
                else
                {
                    DocumentModel.DocumentStatus = status;
                }
            }

            // Collects the destination handling unit Id of every allocation on every line. Lines
            // whose allocation list is null add nothing, and an Id shared by several allocations
            // appears once per allocation.
            var handlingUnitIds = document.DocumentLines
                .SelectMany(dl => dl.DocumentLineAllocations ?? new List<DocumentLineAllocation>())
                .Where(dla => dla.DestinationHandlingUnitId is not null)
                .Select(dla => dla.DestinationHandlingUnitId!.Value)
                .ToList();

            List<HandlingUnit> handlingUnits = await _handlingUnitService.GetByIdsAsync(handlingUnitIds, null);

            // The contents are replaced in place, so the collection instance bound to the view
            // stays the same.
            HandlingUnits.Clear();
            foreach (var hu in handlingUnits)
            {
                HandlingUnits.Add(hu);
            }

            // Each reference is swapped for the matching instance from its lookup list, so that
            // bound selectors match it. An Id missing from the list leaves the reference null.
            DocumentModel.Series = Series.FirstOrDefault(s => s.Id == DocumentModel.SeriesId);

            // The origin has to be resolved before the destination refresh below, because
            // RefreshDestinationLocations derives the building from DocumentModel.OriginLocation.
            DocumentModel.OriginLocation = OriginLocations.FirstOrDefault(l => l.Id == DocumentModel.OriginLocationId);
            DocumentModel.Driver = Drivers.FirstOrDefault(d => d.Id == DocumentModel.DriverId);
            DocumentModel.Vehicle = Vehicles.FirstOrDefault(d => d.Id == DocumentModel.VehicleId);

            // Called directly and awaited because the model's PropertyChanged handler is only
            // attached at the end of this method. None of the assignments above set HasChanges or
            // trigger the handler.
            await RefreshDestinationLocations();

            DocumentModel.DestinationLocation = DestinationLocations.FirstOrDefault(l => l.Id == DocumentModel.DestinationLocationId);

            // First throws when the "GT" type has no mapping for the loaded status. The exception
            // goes to the caller like the not-found cases.
            var documentStatusMapping = _documentTypeDocumentStatusMappings.First(m => m.DocumentTypeId == _gtDocumentType?.Id && m.DocumentStatusId == DocumentModel.DocumentStatusId);

            IsClosed = documentStatusMapping.IsFinal;

            DocumentModel.PropertyChanged += DocumentModel_PropertyChanged;
        }

        /// <summary>
        /// Requires _gtDocumentType to be loaded. Mappings are sorted by SortOrder, then those
        /// without a loaded status or with CanBeSelected false are dropped. For example, mappings
        /// with SortOrder 3 (selectable), 1 (not selectable) and 2 (selectable) give the statuses
        /// of 2 and then 3.
        /// </summary>
        protected async Task RefreshDocumentStatuses()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var includes = new[] { "DocumentStatus" };
                var documentStatusMappings = await _documentTypeDocumentStatusMappingService.GetByDocumentTypeIdAsync(_gtDocumentType.Id!.Value, includes);
                var canBeSelectedDocumentStatuses = documentStatusMappings
                    .OrderBy(dsm => dsm.SortOrder)
                    .Where(dsm => dsm.DocumentStatus != null && dsm.CanBeSelected)
                    .Select(dsm => dsm.DocumentStatus)
                    .ToList();

                DocumentStatuses.Clear();
                foreach (var documentStatus in canBeSelectedDocumentStatuses)
                {
                    DocumentStatuses.Add(documentStatus);
                }
            });
        }

        /// <summary>
        /// Each step reads an Id from the one before: the session's TerminalId, then the terminal's
        /// SeriesId and LocationId. A null at any step makes .Value throw.
        /// </summary>
        protected async Task RefreshTerminal()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                _terminal = await _terminalService.FindByIdAsync(_sessionManager.TerminalId!.Value);

                _terminalSeries = await _seriesService.FindByIdAsync(_terminal.SeriesId!.Value);

                _terminalBuilding = await _locationService.FindByIdAsync(_terminal.LocationId!.Value);

                // Climbs exactly one level. A terminal placed in a child location ends with its
                // parent as the building. A terminal placed directly in a top-level location keeps
                // that location.
                if (_terminalBuilding.ParentId.HasValue)
                {
                    _terminalBuilding = await _locationService.FindByIdAsync(_terminalBuilding.ParentId.Value);
                }
            });
        }

        /// <summary>
        /// Refetches the product of each line one at a time, with the same includes as LoadProduct,
        /// and assigns the result to the line. Lines without a product are skipped.
        /// </summary>
        protected async Task RefreshLines()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                foreach (var documentLine in DocumentModel.DocumentLines)
                {
                    if (documentLine.Product != null)
                    {
                        documentLine.Product = await _productService.FindByIdAsync(documentLine.Product.Id!.Value, new[] { "EggProductionSystem", "UOM", "ProductType", "StockTrackingType" });
                    }
                }
            });
        }

        /// <summary>
        /// Keeps the selected series across the reload. The selection is cleared before the list is
        /// emptied and restored by Id afterwards. The inner block runs synchronously on the WPF
        /// dispatcher.
        /// </summary>
        protected async Task RefreshSeries()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                List<Series> seriesList = await _seriesService.GetAllAsync(null, false);

                Application.Current.Dispatcher.Invoke(() =>
                {
                    Guid? selectedSeriesId = DocumentModel.Series?.Id;

                    DocumentModel.Series = null;

                    Series.Clear();
                    foreach (Series series in seriesList)
                    {
                        Series.Add(series);
                    }
                    // Series is a plain List, which raises no change notifications of its own.
                    // Assigning a new list through the generated setter is what tells bindings
                    // that the contents changed.
                    Series = new List<Series>(Series);

                    if (selectedSeriesId != null)
                    {
                        DocumentModel.Series = Series.FirstOrDefault(s => s.Id == selectedSeriesId);
                    }
                });
            });
        }

        /// <summary>
        /// Units of measure are reloaded with no selection to keep, and the contents are replaced
        /// in the same list instance.
        /// </summary>
        protected async Task RefreshUOMs()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var uoms = await _uomService.GetAllAsync(null, false);

                Uoms.Clear();
                Uoms.AddRange(uoms);
            });
        }

        /// <summary>
        /// Follows the same pattern as RefreshSeries: remember the selected driver's Id, clear the
        /// selection, reload the list, and restore by Id. A driver no longer returned leaves Driver
        /// null.
        /// </summary>
        protected async Task RefreshDrivers()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var drivers = await _driverService.GetAllAsync(null, false);

                Guid? selectedDriverId = DocumentModel.Driver?.Id;
                DocumentModel.Driver = null;

                Drivers.Clear();
                foreach (Driver d in drivers)
                {
                    Drivers.Add(d);
                }

                if (selectedDriverId != null)
                {
                    DocumentModel.Driver = Drivers.FirstOrDefault(s => s.Id == selectedDriverId);
                }
            });
        }

        /// <summary>
        /// Works like RefreshDrivers for the selected vehicle.
        /// </summary>
        protected async Task RefreshVehicles()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var vehicles = await _vehicleService.GetAllAsync(null, false);

                Guid? selectedVehicleId = DocumentModel.Vehicle?.Id;
                DocumentModel.Vehicle = null;

                Vehicles.Clear();
                foreach (Vehicle v in vehicles)
                {
                    Vehicles.Add(v);
                }

                if (selectedVehicleId != null)
                {
                    DocumentModel.Vehicle = Vehicles.FirstOrDefault(s => s.Id == selectedVehicleId);
                }
            });
        }

        /// <summary>
        /// Only locations matching the HasStock filter are offered as origins. The previous origin
        /// is restored by Id when it is still listed; otherwise the first location is chosen. An
        /// empty list leaves the origin null. On a subscribed model, these assignments also run
        /// DocumentModel_PropertyChanged.
        /// </summary>
        protected async Task RefreshOriginLocations()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var locationFilter = new LocationFilter
                {
                    HasStock = true
                };

                var locationsList = await _locationService.GetAllAsync(locationFilter, null, false);

                Guid? selectedPavilionId = null;
                if (DocumentModel.OriginLocation != null)
                {
                    selectedPavilionId = DocumentModel.OriginLocation.Id;
                }

                OriginLocations.Clear();
                foreach (Location p in locationsList)
                {
                    OriginLocations.Add(p);
                }

                DocumentModel.OriginLocation = null;
                if (selectedPavilionId != null)
                {
                    DocumentModel.OriginLocation = OriginLocations.FirstOrDefault(p => p.Id == selectedPavilionId);
                }

                if (DocumentModel.OriginLocation == null && OriginLocations.Count() > 0)
                {
                    DocumentModel.OriginLocation = OriginLocations.FirstOrDefault();
                }
            });
        }

        /// <summary>
        /// Offers destinations outside the origin's building. The building is the origin's parent,
        /// or the origin itself when it has no parent. Every location whose parent is that building
        /// is excluded. For example, origin A1 under building B drops all children of B.
        /// </summary>
        protected async Task RefreshDestinationLocations()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                DestinationLocations.Clear();
                // Without an origin the list is left empty, and the current DestinationLocation is
                // not touched on this path.
                if (DocumentModel.OriginLocation == null)
                {
                    return;
                }

                var buildingId = DocumentModel.OriginLocation.ParentId ?? DocumentModel.OriginLocation.Id;

                var locationFilter = new LocationFilter
                {
                    HasStock = true
                };

                var locations = await _locationService.GetAllAsync(locationFilter, null, false);

                // Locations with no parent always pass this test. So a top-level origin, which is
                // its own building, stays in the list while its children are removed.
                var locationsList = locations
                    .Where(l => l.ParentId != buildingId)
                    .ToList();

                Guid? selectedWarehouseId = null;
                if (DocumentModel.DestinationLocation != null)
                {
                    selectedWarehouseId = DocumentModel.DestinationLocation.Id;
                }
                DocumentModel.DestinationLocation = null;

                DestinationLocations.Clear();
                foreach (Location w in locationsList)
                {
                    DestinationLocations.Add(w);
                }

                // The previous destination is kept when it is still offered. Otherwise the first
                // remaining location is chosen, or null when none remain.
                if (selectedWarehouseId != null)
                {
                    DocumentModel.DestinationLocation = DestinationLocations.FirstOrDefault(w => w.Id == selectedWarehouseId);
                }

                if (DocumentModel.DestinationLocation == null && DestinationLocations.Count() > 0)
                {
                    DocumentModel.DestinationLocation = DestinationLocations.FirstOrDefault();
                }
            });
        }

        /// <summary>
        /// Finds the mapping flagged IsInitial for the "GT" type and returns the matching instance
        /// from DocumentStatuses. It throws when there is no such mapping, or when the initial
        /// status is not among the selectable statuses loaded by RefreshDocumentStatuses.
        /// </summary>
        private DocumentStatus GetInitialDocumentStatus()
        {
            var initialDocumentStatusMapping = _documentTypeDocumentStatusMappings
                .First(m => m.DocumentTypeId == _gtDocumentType?.Id && m.IsInitial);

            return DocumentStatuses.First(ds => ds.Id == initialDocumentStatusMapping.DocumentStatusId);
        }

        /// <summary>
        /// Defaults for a new document: today's date and a dispatch time 15 minutes from now
        /// (opened at 10:50, dispatch 11:05). The status is the initial one, the series is the
        /// terminal's series taken from the Series list, and the driver and vehicle are the first
        /// in their lists, or null when a list is empty.
        /// </summary>
        private void PrepareNewDocument()
        {
            DocumentModel = new DocumentModel
            {
                Date = DateTime.Today,
                DispatchDate = DateTime.Now.AddMinutes(15),
                DocumentType = _gtDocumentType,
                DocumentStatus = GetInitialDocumentStatus(),
                Series = Series.FirstOrDefault(s => s.Id == _terminalSeries!.Id),
                Driver = Drivers.FirstOrDefault(),
                Vehicle = Vehicles.FirstOrDefault()
            };

            IsClosed = false;

            DocumentModel.PropertyChanged += DocumentModel_PropertyChanged;
        }

        /// <summary>
        /// Builds a new unsaved document from the current one. Clearing the Ids makes Save create
        /// records and report "Registo Criado!". Lines keep their products and quantities but lose
        /// their allocations, while dates and status are reset as in PrepareNewDocument.
        /// </summary>
        private void DuplicateDocument()
        {
            var document = DocumentModel.GetDocument();

            document.Id = null;

            foreach (var line in (document.DocumentLines ?? new List<DocumentLine>()))
            {
                line.Id = null;
                line.DocumentLineAllocations = new List<DocumentLineAllocation>();
            }

            DocumentModel = new DocumentModel(document);
            DocumentModel.Date = DateTime.Today;
            DocumentModel.DispatchDate = DateTime.Now.AddMinutes(15);
            DocumentModel.DocumentStatus = GetInitialDocumentStatus();
            IsClosed = false;

            DocumentModel.PropertyChanged += DocumentModel_PropertyChanged;
        }

        /// <summary>
        /// Attached to each new DocumentModel. Any property change marks the screen as changed. An
        /// origin change also rebuilds the destinations, because they depend on the origin's
        /// building.
        /// </summary>
        private void DocumentModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            HasChanges = true;

            if (e.PropertyName == nameof(DocumentModel.OriginLocation))
            {
                // Started without being awaited, so the handler returns before the destination
                // list is rebuilt.
                RefreshDestinationLocations();
            }
        }

        /// <summary>
        /// Resolves the product typed on the selected line. It returns false when no line is
        /// selected, no origin is set, the search dialog is dismissed, or the reference is unknown.
        /// It returns true when a product was loaded or the reference still matches the current
        /// product.
        /// </summary>
        public async Task<bool> OnReferenceLostFocus()
        {
            if (SelectedLine == null)
            {
                return false;
            }

            if (DocumentModel.OriginLocation == null)
            {
                return false;
            }

            // A blank reference opens the product search window. Its chosen product is then loaded
            // onto the line.
            if (string.IsNullOrWhiteSpace(SelectedLine.ProductReference))
            {
                var productSearchDialog = new ProductSearchWindow(null, null);
                var result = productSearchDialog.ShowDialog();
                if (result is null || result == false || productSearchDialog.Result is null)
                {
                    return false;
                }
                await LoadProduct(SelectedLine, productSearchDialog.Result!.Id!.Value);
                return true;
            }

            // A reference equal to the current product's reference needs no reload, so the line
            // keeps its allocations. A line with no product compares against "", which a non-blank
            // reference never equals.
            if (SelectedLine.ProductReference == (SelectedLine.Product?.Reference ?? ""))
            {
                return true;
            }

            // The lookup by reference only needs the Id. LoadProduct then fetches the product
            // again with the full set of includes.
            var product = await _productService.FindByReferenceAsync(SelectedLine.ProductReference, new[] { "UOM" });

            if (product == null)
            {
                return false;
            }

            await LoadProduct(SelectedLine, product!.Id!.Value);

            return true;
        }

        /// <summary>
        /// Assigns the freshly fetched product and clears the line's allocations, since they
        /// belonged to the previous product. CanChangePavillion is raised so the view re-reads
        /// whether the origin may still be changed.
        /// </summary>
        protected async Task LoadProduct(DocumentLineModel documentLine, Guid productId)
        {
            var includes = new[] { "EggProductionSystem", "UOM", "ProductType", "StockTrackingType" };
            var product = await _productService.FindByIdAsync(productId, includes);
            documentLine.Product = product;
            documentLine.DocumentLineAllocations.Clear();
            OnPropertyChanged(nameof(CanChangePavillion));
        }

        [CommunityToolkit.Mvvm.Input.RelayCommand]
        private void QuantityLostFocus()
        {
            if (SelectedLine is null)
            {
                return;
            }

            if (SelectedLine.Quantity == 0)
            {
                return;
            }

            if (SelectedLine.DocumentLineAllocations.Count() != 1)
            {
                return;
            }

            var allocation = SelectedLine.DocumentLineAllocations[0];

            if (allocation.Quantity > 0)
            {
                return;
            }

            allocation.Quantity = SelectedLine.Quantity;
        }

        [CommunityToolkit.Mvvm.Input.RelayCommand]
        public void LineDetails(DocumentLineModel selectedLineModel)
        {
            if (selectedLineModel is null)
            {
                return;
            }

            var selectedLine = selectedLineModel.GetDocumentLine().GetClone();
            var documentHandlingUnits = HandlingUnits.ToList();
            if (DocumentModel.OriginLocation is null)
            {
                return;
            }

            DocumentLineDetailDialog documentLineDetailDialog = new DocumentLineDetailDialog(
                _gtDocumentType.OperationType,
                IsClosed,
                DocumentModel.Series,
                selectedLine,
                documentHandlingUnits,
                null,
                DocumentModel.OriginLocation.EggProducerCode,
                DocumentModel.OriginLocation,
                true);

            var result = documentLineDetailDialog.ShowDialog();
            if (result is null || result == false || documentLineDetailDialog.Result is null)
            {
                return;
            }

            // If the line is no longer in the document, the dialog's result is discarded.
            var index = DocumentModel.DocumentLines.IndexOf(selectedLineModel);
            if (index < 0)
            {
                return;
            }

            // Units the dialog appended to its copy of the list, such as new pallets, are added to
            // the shared collection. Units already present are skipped.
            foreach (var hu in documentHandlingUnits)
            {
                if (!HandlingUnits.Contains(hu))
                {
                    HandlingUnits.Add(hu);
                }
            }

            // The edited line takes the place of the old one at the same index. Its quantity
            // becomes the sum of its allocations: allocations of 10 and 15 give 25.
            DocumentLineModel documentLineModel = new DocumentLineModel(documentLineDetailDialog.Result);
            documentLineModel.Quantity = documentLineModel.DocumentLineAllocations.Sum(dla => dla.Quantity);

            DocumentModel.DocumentLines.RemoveAt(index);
            DocumentModel.DocumentLines.Insert(index, documentLineModel);
        }

        /// <summary>
        /// Called at the end of a line. It always appends a fresh line and reports true.
        /// </summary>
        public async Task<bool> OnEndOfLine()
        {
            await AddLine();
            return true;
        }

        [CommunityToolkit.Mvvm.Input.RelayCommand]
        public async Task AddLine()
        {
            // The new line is empty and becomes the selected line, which enables RemoveLine.
            var newLine = new DocumentLineModel();
            DocumentModel.DocumentLines.Add(newLine);
            SelectedLine = newLine;
            await Task.CompletedTask;
        }

        [CommunityToolkit.Mvvm.Input.RelayCommand]
        public void PackLines()
        {
            var documentLineAllocations = DocumentModel.DocumentLines
                .SelectMany(dl => dl.DocumentLineAllocations)
                .Where(dla => dla.DestinationHandlingUnit is null)
                .ToList();

            if (documentLineAllocations.Count() == 0)
            {
                _messageDialogManager.Show("Não existem produtos para paletizar", "Erro Validação", MessageDialogButton.Ok, MessageDialogIcon.Error);
                return;
            }

            // Numbering counts only units without an Id, meaning those not yet saved. Their
            // highest Counter plus one is used, or 1 when there are none. For example, unsaved
            // pallets 1 and 2 give 3 and the label "PAL0003". After a save reloads the units with
            // Ids, numbering starts again at 1.
            int handlingUnitCounter = HandlingUnits.Where(hu => hu.Id == null).Max(hu => (int?)hu.Counter) ?? 0;
            handlingUnitCounter = handlingUnitCounter + 1;

            var newHandlingUnit = new HandlingUnit()
            {
                HandlingUnitTypeId = _palletHandlingUnitType.Id,
                Counter = handlingUnitCounter,
                LabelCode = "PAL" + handlingUnitCounter.ToString("D4")
            };
            HandlingUnits.Add(newHandlingUnit);

            foreach (var dla in documentLineAllocations)
            {
                dla.DestinationHandlingUnit = newHandlingUnit;
            }
        }

        /// <summary>
        /// Uses the same test as PackLines: true when at least one allocation still has no
        /// destination handling unit.
        /// </summary>
        public bool CanPackLines()
        {
            return DocumentModel.DocumentLines
                .SelectMany(dl => dl.DocumentLineAllocations)
                .Any(dla => dla.DestinationHandlingUnit is null);
        }

        [CommunityToolkit.Mvvm.Input.RelayCommand(CanExecute = nameof(CanRemoveLine))]
        public void RemoveLine()
        {
            if (SelectedLine == null)
            {
                return;
            }

            DocumentModel.DocumentLines.Remove(SelectedLine);
            OnPropertyChanged(nameof(CanChangePavillion));
        }

        private bool CanRemoveLine()
        {
            return SelectedLine != null;
        }

        /// <summary>
        /// True only while no line has a positive quantity. Lines with quantities 0 and 0 give
        /// true; a single line with 5 gives false. LoadProduct and RemoveLine raise it for the
        /// view.
        /// </summary>
        public bool CanChangePavillion
        {
            get
            {
                return !DocumentModel.DocumentLines.Any(dl => dl.Quantity > 0);
            }
        }

        [CommunityToolkit.Mvvm.Input.RelayCommand]
        public async Task GridDoubleClick(DocumentLine selectedLine)
        {
            await Task.CompletedTask;
        }

        [CommunityToolkit.Mvvm.Input.RelayCommand]
        public void Cancel()
        {
            RequestClose?.Invoke();
        }

        public event Action RequestClose;

        /// <summary>
        /// Shows the validator's reason in an error dialog and returns false, or returns true when
        /// the document is valid.
        /// </summary>
        protected bool Validate(Document document)
        {
            var validationResult = _documentValidator.Validate(document);

            if (!validationResult.IsValid)
            {
                _messageDialogManager.Show(validationResult.Reason, "Erro Validação", MessageDialogButton.Ok, MessageDialogIcon.Error);
                return false;
            }

            return true;
        }

        [CommunityToolkit.Mvvm.Input.RelayCommand(CanExecute = nameof(CanSave))]
        public async Task<bool> Save()
        {
            foreach (var documentLine in DocumentModel.DocumentLines)
            {
                foreach (var dla in documentLine.DocumentLineAllocations)
                {
                    dla.DestinationLocation = DocumentModel.DestinationLocation;
                }
            }

            Document document = DocumentModel.GetDocument();
            document.DocumentLines = document.DocumentLines
                .Where(dl => dl.DocumentLineType == DocumentLineType.Warning || dl.DocumentLineType == DocumentLineType.Line || dl.Product is not null)
                .ToList();

            if (!Validate(document))
            {
                return false;
            }

            if (document.DocumentStatus.Code == "finished")
            {
                // Asks for confirmation only when the chosen status has code "finished" and some
                // line has an ordered quantity larger than its allocated sum. For example, ordered
                // 100 against allocations of 60 and 30 (90) asks; answering anything but Yes stops
                // the save.
                if (DocumentModel.DocumentLines.Any(dl => dl.OrderedQuantity > 0 && dl.DocumentLineAllocations.Sum(dla => dla.Quantity) < dl.OrderedQuantity))
                {
                    if (_messageDialogManager.Show("Existem linha não satisfeitas\n Tem a certeza que quer fechar o documento?", "Confirmação", MessageDialogButton.YesNo, MessageDialogIcon.Warning) != MessageDialogResult.Yes)
                    {
                        return false;
                    }
                }
            }

            // The message is chosen before saving, because the saved document always comes back
            // with an Id.
            string message = document.Id is null ? "Registo Criado!" : "Registo Atualizado!";

            try
            {
                document = await _documentService.SaveDocumentAsync(document);
                // Reloading replaces DocumentModel with the stored state, including
                // server-assigned Ids and the handling units.
                await LoadDocumentAsync(document.Id!.Value);

                _messageDialogManager.Show(message, "Successo", MessageDialogButton.Ok, MessageDialogIcon.Success);
                return true;
            }
            catch (Exception ex)
            {
                // Joins the message of the exception and each inner exception, one per line,
                // outermost first.
                var builder = new System.Text.StringBuilder();
                while (ex != null)
                {
                    builder.AppendLine(ex.Message);
                    ex = ex.InnerException;
                }
                _messageDialogManager.Show("Erro: " + builder?.ToString(), "Erro", MessageDialogButton.Ok, MessageDialogIcon.Error);
                return false;
            }
        }

        protected bool CanSave()
        {
            return true;
        }

        [CommunityToolkit.Mvvm.Input.RelayCommand]
        void New()
        {
            PrepareNewDocument();
        }

        [CommunityToolkit.Mvvm.Input.RelayCommand(CanExecute = nameof(CanDuplicate))]
        void Duplicate()
        {
            DuplicateDocument();
        }

        [CommunityToolkit.Mvvm.Input.RelayCommand(CanExecute = nameof(CanDelete))]
        async Task Delete()
        {
            if (DocumentModel.Id is null)
            {
                return;
            }

            MessageDialogResult result = _messageDialogManager.Show("Tem a certeza que quer cancelar este documento?", "Confirmação", MessageDialogButton.OkCancel, MessageDialogIcon.Warning);

            if (result != MessageDialogResult.Ok)
            {
                return;
            }

            try
            {
                await _documentService.SetDocumentStatusAsync(DocumentModel.Id.Value, "canceled");
                await LoadDocumentAsync(DocumentModel.Id.Value);
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show("Erro ao cancelar documento: " + ex.Message, "Cancelar Documento", MessageDialogButton.Ok, MessageDialogIcon.Error);
            }
        }

        /// <summary>
        /// Delete is offered only for a stored document whose status code is not "canceled".
        /// </summary>
        protected bool CanDelete()
        {
            if (DocumentModel.Id is null)
            {
                return false;
            }

            if (DocumentModel.DocumentStatus?.Code == "canceled")
            {
                return false;
            }

            return true;
        }

        [CommunityToolkit.Mvvm.Input.RelayCommand]
        async Task First()
        {
            if (_gtDocumentType is null || DocumentModel.Series is null)
            {
                return;
            }

            var document = await _documentService.GetFirstAsync(_gtDocumentType.Id!.Value, DocumentModel.Series.Id!.Value);

            if (document is null || document.Id == DocumentModel.Id)
            {
                return;
            }

            await LoadDocumentAsync(document.Id!.Value);
        }

        [CommunityToolkit.Mvvm.Input.RelayCommand]
        async Task Next()
        {
            if (DocumentModel.Id is null)
            {
                return;
            }

            if (_gtDocumentType is null || DocumentModel.Series is null)
            {
                return;
            }

            var document = await _documentService.GetNextAsync(_gtDocumentType.Id!.Value, DocumentModel.Series.Id!.Value, DocumentModel.Id.Value);

            if (document is null || document.Id == DocumentModel.Id)
            {
                return;
            }

            await LoadDocumentAsync(document.Id!.Value);
        }

        [CommunityToolkit.Mvvm.Input.RelayCommand]
        async Task Previous()
        {
            if (DocumentModel.Id is null)
            {
                return;
            }

            if (_gtDocumentType is null || DocumentModel.Series is null)
            {
                return;
            }

            var document = await _documentService.GetPreviousAsync(_gtDocumentType.Id!.Value, DocumentModel.Series.Id!.Value, DocumentModel.Id.Value);

            if (document is null || document.Id == DocumentModel.Id)
            {
                return;
            }

            await LoadDocumentAsync(document.Id!.Value);
        }

        [CommunityToolkit.Mvvm.Input.RelayCommand]
        async Task Last()
        {
            if (_gtDocumentType is null || DocumentModel.Series is null)
            {
                return;
            }

            var document = await _documentService.GetLastAsync(_gtDocumentType.Id!.Value, DocumentModel.Series.Id!.Value);

            if (document is null || document.Id == DocumentModel.Id)
            {
                return;
            }

            await LoadDocumentAsync(document.Id!.Value);
        }
    }
}
