/*
 * Runs the production-run screen of one grading terminal. The constructor starts InitializeAsync
 * without awaiting it. That load fills the lookup lists, reads the session's terminal with its
 * grader, series and building, starts the grader link and fills the pick lists. It then reopens
 * the grader's unfinished run, or builds and saves a new draft one. The run lives in
 * ProductionRunModel, and commands edit its products (each with lanes and an order document) and
 * its supplies (queued by SortOrder), usually followed by Save and RefreshReplenishments. Grader
 * state arriving in TelvorixState syncs product templates and the running indicator, and entity
 * events refresh replenishments or grader products, or reload the run.
 */
using CloneExtensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Telvorix.OmniaLink;
using Telvorix.OmniaLink.Models;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Services;
using Shared.Client.ViewModels;
using Shared.Client.Wpf.TerminalDialogs;
using Shared.Common;
using Shared.Common.Dtos;
using Shared.Common.Models;
using Shared.Common.Services;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Data.Models;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Services;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO.Packaging;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Shared.Client.Wpf.ViewModels
{
    public partial class ProductionRunViewModel : ObservableObject
    {
        #region Fields      

        private readonly IDocumentService _documentService;
        private readonly IDocumentStatusService _documentStatusService;
        private readonly IDocumentTypeService _documentTypeService;
        private readonly Shared.Client.Services.ApiDocumentPrintingService _documentPrintingService;
        private readonly IEggGraderService _eggGraderService;
        private readonly IEggGraderProductService _eggGraderProductService;
        private readonly IEggProductionSystemService _eggProductionSystemService;
        private readonly IInventoryService _inventoryService;
        private readonly ILotService _lotService;
        private readonly ILocationService _locationService;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly ProductionReplenishmentService _productionReplenishmentService;
        private readonly IProductionRunService _productionRunService;
        private readonly IProductionRunStatusService _productionRunStatusService;
        private readonly IProductionRunSupplyStatusService _productionRunSupplyStatusService;
        private readonly IProductionStateService _productionStateService;
        private readonly ISeriesService _seriesService;
        private readonly StockMovementHelperService _stockMovementHelperService;
        private readonly ITerminalService _terminalService;
        private readonly IUIThreadHelper _uiThreadHelper;
        private readonly Shared.Client.Managers.SessionManager _sessionManager;
        private readonly IEntityEventStore _entityEventStore;

        /// <summary>
        /// Lookup tables loaded once by LoadDataAsync. Later code picks entries from them by Code
        /// with First, such as the "draft", "in_progress", "stopped" and "finished" run statuses or
        /// the "waiting" and "active" supply statuses. A code missing from its table makes that
        /// First throw InvalidOperationException.
        /// </summary>
        private List<DocumentStatus> _documentStatuses = new List<DocumentStatus>();
        private List<DocumentType> _documentTypes = new List<DocumentType>();
        private List<ProductionState> _productionStates = new List<ProductionState>();
        private List<ProductionRunStatus> _productionRunStatuses = new List<ProductionRunStatus>();
        private List<ProductionRunSupplyStatus> _productionRunSupplyStatus = new List<ProductionRunSupplyStatus>();

        /// <summary>
        /// Set by RefreshTerminal from the session's terminal. _eggGrader must be non-null before
        /// the grader link starts, before a new run is prepared and before the unfinished-run
        /// lookup. _terminalSeries is the series given to every document created here.
        /// _terminalBuilding scopes the origin location list.
        /// </summary>
        private Shared.Data.Entities.Terminal? _terminal;
        private Shared.Data.Entities.Location? _terminalBuilding;
        private Shared.Data.Entities.Series? _terminalSeries;
        private Shared.Data.Entities.EggGrader? _eggGrader;
        /// <summary>
        /// The live grader client. It is non-null only between StartTelvorixLink and
        /// StopTelvorixLink, and its StateChanged events feed TelvorixState.
        /// </summary>
        private Telvorix.OmniaLink.Services.TelvorixOmniClient? _telvorixOmniClient;

        /// <summary>
        /// The run being edited. SetupProductionRunModelAsync replaces it with a new instance for
        /// every loaded or prepared run. Most members read it without a null check, so it is
        /// expected to be set at all times after construction.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(ShowEggGraderSettingsCommand))]
        private ProductionRunModel productionRunModel = new ProductionRunModel();

        [ObservableProperty]
        private ObservableCollection<EggGraderProduct> eggGraderProducts = [];

        [ObservableProperty]
        private ObservableCollection<EggProductionSystem> eggProductionSystems = [];

        [ObservableProperty]
        private ObservableCollection<Location> originLocations = [];

        [ObservableProperty]
        private ObservableCollection<Location> destinationLocations = [];

        /// <summary>
        /// Flat list of replenishment rows that RefreshReplenishments rebuilds. Each row points at
        /// its Parent replenishment, which ReplenishmentsView uses for grouping.
        /// </summary>
        [ObservableProperty]
        public ObservableCollection<ProductionReplenishmentLineModel> replenishments = [];

        /// <summary>
        /// Row picked in the replenishment grid. Whether its Parent is required decides which of
        /// AddReplenishment and ReturnReplenishment is enabled. For any given row exactly one of
        /// the two can run.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(AddReplenishmentCommand))]
        [NotifyCanExecuteChangedFor(nameof(ReturnReplenishmentCommand))]
        public ProductionReplenishmentLineModel? selectedReplenishment;

        /// <summary>
        /// Grouped view over Replenishments, built once in the constructor. It groups first by
        /// Parent.IsRequired and then by the Parent object itself, so rows of one replenishment sit
        /// together under their required or not-required group.
        /// </summary>
        [ObservableProperty]
        private ListCollectionView? replenishmentsView;

        /// <summary>
        /// Changing the selected product re-evaluates the five commands that depend on its
        /// production state and lanes. Edits made inside the already selected product are handled
        /// by ProductionRunModel_ProductionRunProductPropertyChanged.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(RemoveProductionCommand))]
        [NotifyCanExecuteChangedFor(nameof(StartProductionCommand))]
        [NotifyCanExecuteChangedFor(nameof(StopProductionCommand))]
        [NotifyCanExecuteChangedFor(nameof(ShowProductionStatsCommand))]
        [NotifyCanExecuteChangedFor(nameof(PrintPackagingLabelCommand))]
        private ProductionRunProductModel? selectedProductionRunProduct;

        /// <summary>
        /// Same pattern as the product selection, applied to the supply commands. In-place changes
        /// to the selected supply are picked up by
        /// ProductionRunModel_ProductionRunSupplyPropertyChanged.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(RemoveSupplyCommand))]
        [NotifyCanExecuteChangedFor(nameof(MoveUpSupplyCommand))]
        [NotifyCanExecuteChangedFor(nameof(MoveDownSupplyCommand))]
        [NotifyCanExecuteChangedFor(nameof(ActivateSupplyCommand))]
        private ProductionRunSupplyModel? selectedProductionRunSupply;

        /// <summary>
        /// Mirrors whether the run status code is "in_progress" (see RefreshIsRunning). The
        /// attributes re-announce IsStopped and both button visibilities whenever it changes, since
        /// those are computed from it.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(StartButtonVisibility))]
        [NotifyPropertyChangedFor(nameof(StopButtonVisibility))]
        [NotifyPropertyChangedFor(nameof(IsStopped))]
        private bool isRunning;

        /// <summary>
        /// Latest grader snapshot. Setting it runs OnTelvorixStateChanged, which syncs grader
        /// products and updates the running-state text and colour below.
        /// </summary>
        [ObservableProperty]
        private TelvorixState telvorixState = new();

        [ObservableProperty]
        private string telvorixRunningStateText = "Estado: Sem informação";

        [ObservableProperty]
        private Brush telvorixRunningStateColor = Brushes.LightGray;

        [ObservableProperty]
        private ListCollectionView? productionRunSuppliesView;

        [ObservableProperty]
        private ListCollectionView? productionRunProductsView;

        #endregion

        #region Constructors

        /// <summary>
        /// Stores the services, builds the grouped replenishment view and subscribes to entity
        /// events. It then starts loading without awaiting, so the object is returned before any
        /// data is present. Failures during that load appear as a message dialog and never reach
        /// the caller as an exception.
        /// </summary>
        public ProductionRunViewModel(
            IDocumentService documentService,
            IDocumentStatusService documentStatusService,
            IDocumentTypeService documentTypeService,
            Shared.Client.Services.ApiDocumentPrintingService documentPrintingService,
            IEggGraderService eggGraderService,
            IEggGraderProductService eggGraderProductService,
            IEggProductionSystemService eggProductionSystemService,
            IInventoryService inventoryService,
            ILotService lotService,
            ILocationService locationService,
            IMessageDialogManager messageDialogManager,
            ProductionReplenishmentService productionReplenishmentService,
            IProductionRunService productionRunService,
            IProductionRunStatusService productionRunStatusService,
            IProductionRunSupplyStatusService productionRunSupplyStatusService,
            IProductionStateService productionStateService,
            ISeriesService seriesService,
            StockMovementHelperService stockMovementHelperService,
            ITerminalService terminalService,
            IEntityEventStore entityEventStore,
            Shared.Client.Managers.SessionManager sessionManager,
            IUIThreadHelper uiThreadHelper)
        {
            _documentService = documentService;
            _documentStatusService = documentStatusService;
            _documentTypeService = documentTypeService;
            _documentPrintingService = documentPrintingService;
            _eggGraderService = eggGraderService;
            _eggGraderProductService = eggGraderProductService;
            _eggProductionSystemService = eggProductionSystemService;
            _inventoryService = inventoryService;
            _lotService = lotService;
            _locationService = locationService;
            _messageDialogManager = messageDialogManager;
            _productionReplenishmentService = productionReplenishmentService;
            _productionRunService = productionRunService;
            _productionRunStatusService = productionRunStatusService;
            _productionRunSupplyStatusService = productionRunSupplyStatusService;
            _productionStateService = productionStateService;
            _seriesService = seriesService;
            _stockMovementHelperService = stockMovementHelperService;
            _terminalService = terminalService;
            _entityEventStore = entityEventStore;
            _sessionManager = sessionManager;
            _uiThreadHelper = uiThreadHelper;

            // The view must exist before any RefreshReplenishments call, because that method
            // refreshes it through the null-forgiving operator.
            ReplenishmentsView = new ListCollectionView(Replenishments);
            ReplenishmentsView.GroupDescriptions.Add(new PropertyGroupDescription("Parent.IsRequired"));
            ReplenishmentsView.GroupDescriptions.Add(new PropertyGroupDescription("Parent"));

            // The handlers discard the returned tasks, so raising the event does not wait for the
            // refresh. Any document created or updated, whatever run it belongs to, triggers a
            // full replenishment recalculation.
            _entityEventStore.RegisterHandler<EntityCreatedEvent<Data.Entities.Document>>((evt) => _ = RefreshReplenishments());
            _entityEventStore.RegisterHandler<EntityUpdatedEvent<Data.Entities.Document>>((evt) => _ = RefreshReplenishments());
            _entityEventStore.RegisterHandler<EntityUpdatedEvent<Data.Entities.EggGraderProduct>>((evt) => _ = RefreshEggGraderProducts());
            // Only updates to the run currently shown trigger a reload. The reload rebuilds bound
            // collections and views, so it is posted through the UI thread helper, and its task is
            // discarded.
            _entityEventStore.RegisterHandler<EntityUpdatedEvent<Data.Entities.ProductionRun>>((evt) =>
            {
                if (ProductionRunModel != null && evt.Entity.Id == ProductionRunModel.Id)
                    _ = _uiThreadHelper.RunOnUIThreadAsync(() => { _ = LoadProductionRunAsync(evt.Entity.Id!.Value); });
            });

            // Exposed as a delegate so that a caller can pass the old and new values to
            // AllowSelectionChange before the production system is switched.
            AllowSelectionChangeHandler = AllowSelectionChange;

            _ = InitializeAsync();
        }

        #endregion

        #region Properties

        /// <summary>
        /// IsStopped, StartButtonVisibility and StopButtonVisibility have no backing state and are
        /// computed from IsRunning. The attributes on isRunning raise their change notices.
        /// </summary>
        public bool IsStopped
        {
            get { return !IsRunning; }
        }

        public Visibility StartButtonVisibility
        {
            get { return IsRunning ? Visibility.Collapsed : Visibility.Visible; }
        }

        public Visibility StopButtonVisibility
        {
            get { return IsRunning ? Visibility.Visible : Visibility.Collapsed; }
        }

        public Func<object, object, bool> AllowSelectionChangeHandler { get; }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Decides whether the production system may change. A pair that is not two
        /// EggProductionSystem instances is refused, for example when the old value is null, and so
        /// is any change while the run has no status. Otherwise a draft run switches at once, and
        /// any other status asks the user, allowing the change only on Ok. An allowed change on a
        /// run that is neither draft nor finished then makes ProductionRunModel_PropertyChanged
        /// finish that run and open a new one.
        /// </summary>
        private bool AllowSelectionChange(object oldValue, object newValue)
        {
            if (!(oldValue is EggProductionSystem OldEggProductionSystem) || !(newValue is EggProductionSystem NewEggProductionSystem))
                return false;

            if (ProductionRunModel.ProductionRunStatus == null)
                return false;

            // Se o status da execução for draft nao é necessario aguardar confirmação 
            if (ProductionRunModel.ProductionRunStatus.Code == "draft")
                return true;

            // Verificar se o utilizador pretente mesmo mudar o modo de produção
            MessageDialogResult dialogResult = _messageDialogManager.Show("Tem a certeza que quer alterar o Modo de Produção?\nTodas as produções serão limpas.",
                   "Confirmação",
                   MessageDialogButton.OkCancel,
                   MessageDialogIcon.Question);

            if (dialogResult != MessageDialogResult.Ok)
                return false;

            return true;
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Shows any exception in a dialog instead of letting it propagate, which is why the
        /// constructor can discard the task this returns.
        /// </summary>
        public async Task InitializeAsync()
        {
            try
            {
                await LoadDataAsync();
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show($"Erro ao inicializar: {ex.Message}", "", MessageDialogButton.Ok);
            }
        }

        /// <summary>
        /// Reads the terminal's egg grader from the folder its export path names, replacing a
        /// link already running. Nothing starts before the grader is known.
        /// </summary>
        public void StartTelvorixLink()
        {
            if (_eggGrader == null)
                return;

            // Stopping first detaches the handler from any previous client. As a result, two
            // clients never feed TelvorixState at once, and calling this twice in a row only swaps
            // the client.
            StopTelvorixLink();
            try
            {
                // The handler is attached before Start, so a state the client raises as soon as it
                // starts still reaches TelvorixState. A failure while creating or starting the
                // client is reported in an error dialog.
                _telvorixOmniClient = new Telvorix.OmniaLink.Services.TelvorixOmniClient(_eggGrader.ExportPath, 1);
                _telvorixOmniClient.StateChanged += _telvorixOmniClient_StateChanged;
                _telvorixOmniClient.Start();
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show($"Erro na ligação à classificadora: {ex.Message}", "", MessageDialogButton.Ok, MessageDialogIcon.Error);
            }
        }

        public void StopTelvorixLink()
        {
            if (_telvorixOmniClient == null)
                return;

            // Unsubscribing before Stop keeps any state raised during shutdown away from the view
            // model. Clearing the field makes a second call return at once and lets
            // StartTelvorixLink create a fresh client.
            _telvorixOmniClient.StateChanged -= _telvorixOmniClient_StateChanged;
            _telvorixOmniClient.Stop();
            _telvorixOmniClient = null;
        }

        private void _telvorixOmniClient_StateChanged(object sender, TelvorixState state)
        {
            // Assigning a fresh instance first forces a change notification even when the client
            // passes back the same TelvorixState reference. The generated setter skips values equal to
            // the current one, so without it OnTelvorixStateChanged would never run.
            TelvorixState = new TelvorixState();
            TelvorixState = state;
        }

        /// <summary>
        /// Work is dispatched to the UI thread because the sync adds to a bound collection and sets
        /// bound text and brush. Inside the lambda, the running-state refresh waits for the
        /// template sync to finish. Dispatcher.Invoke itself returns once the lambda reaches its
        /// first await.
        /// </summary>
        partial void OnTelvorixStateChanged(TelvorixState value)
        {
            Application.Current.Dispatcher.Invoke(async () =>
            {
                await RefreshProductTemplates();
                RefreshRunningState();
            });
        }

        private void RefreshSupplyLines()
        {
            foreach (var item in TelvorixState.SupplyLines)
            {
                ProductionRunModel.ProductionRunSupplies.Add(new ProductionRunSupplyModel()
                {
                    TelvorixId = (int)item.Id,
                    EggProducerCode = item.AdditionalCode,
                    LayDate = item.LayDate,
                    InfeedType = item.InfeedType == "A" ? global::Data.Entities.Models.InfeedType.Accumulator : global::Data.Entities.Models.InfeedType.Loader
                });
            }
        }

        private void RefreshLaneLines()
        {
            foreach (var item in TelvorixState.LaneLines)
            {
                ProductionRunModel.ProductionRunProducts.Add(new ProductionRunProductModel()
                {
                    TelvorixId = (int)item.Id,
                });
            }
        }
        /// <summary>
        /// Syncs the grader's product templates into EggGraderProducts, matching on Code, which is
        /// the template Id as text. Example: templates 3 "A" and 7 "B" against a stored product
        /// with code "3" named "Old". Product "3" is saved again under its existing Id with Name
        /// "A", and "7" is saved as new and appended. Stored products with no matching template are
        /// left as they are.
        /// </summary>
        private async Task RefreshProductTemplates()
        {
            // An empty template list skips everything, including the reload of stored products.
            if (TelvorixState.ProductTemplates.Count == 0)
                return;

            // Reloads the stored products first, so the comparison below runs against what the
            // service currently returns for the run's grader.
            await RefreshEggGraderProducts();

            var eggGraderProducts = new List<EggGraderProduct>();
            foreach (var item in TelvorixState.ProductTemplates)
            {
                var eggGraderProduct = new EggGraderProduct
                {
                    EggGraderId = ProductionRunModel.EggGrader.Id!.Value,
                    Code = item.Id.ToString(),
                    Name = item.Name,
                };

                eggGraderProducts.Add(eggGraderProduct);
            }

            // Adicionar novos productos lógicas á classificadora
            foreach (var eggGraderProduct in eggGraderProducts)
            {
                // Matching uses Code only. A template whose Code is already in the list is never
                // saved as a new product, so repeated grader states do not create duplicate rows.
                var existingEggGraderProduct = EggGraderProducts.FirstOrDefault(p => p.Code == eggGraderProduct.Code);
                if (existingEggGraderProduct == null)
                {
                    var addedEggGraderProduct = await _eggGraderProductService.SaveAsync(eggGraderProduct);
                    EggGraderProducts.Add(addedEggGraderProduct);
                    continue;
                }

                // Only a changed name causes a write. The local instance is updated in place, so
                // later comparisons against this list see the new name.
                if(eggGraderProduct.Name != existingEggGraderProduct.Name)
                {
                    eggGraderProduct.Id = existingEggGraderProduct.Id;
                    await _eggGraderProductService.SaveAsync(eggGraderProduct);
                    existingEggGraderProduct.Name = eggGraderProduct.Name;
                }
            }
        }

        private void RefreshSupplyTemplates()
        {
        }

        /// <summary>
        /// Only the "in_progress" status code counts as running. Any other code, a missing status
        /// or a missing model all give false.
        /// </summary>
        private void RefreshIsRunning()
        {
            IsRunning = ProductionRunModel?.ProductionRunStatus?.Code == "in_progress";
        }

        /// <summary>
        /// Resets to the no-information text in light gray, then reads the grader's stop data.
        /// StopRegistrationType "1" shows the stopped text in red and "2" the running text in
        /// green. A missing StopData or any other value keeps the reset.
        /// </summary>
        private void RefreshRunningState()
        {
            TelvorixRunningStateText = "Estado: Sem informação";
            TelvorixRunningStateColor = Brushes.LightGray;

            if (TelvorixState.StopData == null)
                return;

            var currentStopData = TelvorixState.StopData;

            if (currentStopData.StopRegistrationType == "1")
            {
                TelvorixRunningStateText = "Estado: Parada";
                TelvorixRunningStateColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ef4444"));
                return;
            }

            if (currentStopData.StopRegistrationType == "2")
            {
                TelvorixRunningStateText = "Estado: Em funcionamento";
                TelvorixRunningStateColor = Brushes.Green;
            }
        }

        #endregion

        #region Private Methods (initialization)
        /// <summary>
        /// Order matters here. The lookup lists must be loaded before a new run is prepared,
        /// because preparation picks the "draft" status. RefreshTerminal must set _eggGrader before
        /// the link starts and before the unfinished-run lookup, and it must set _terminalBuilding
        /// before the origin locations load. Any exception stops the sequence, keeps whatever was
        /// already loaded and shows a dialog titled with this method's name.
        /// </summary>
        private async Task LoadDataAsync()
        {
            try
            {
                // Carregar dados auxiliares
                _documentStatuses = await _documentStatusService.GetAllAsync();
                _documentTypes = await _documentTypeService.GetAllAsync();
                _productionStates = await _productionStateService.GetAllAsync();
                _productionRunStatuses = await _productionRunStatusService.GetAllAsync();
                _productionRunSupplyStatus = await _productionRunSupplyStatusService.GetAllAsync();

                await RefreshTerminal();
                StartTelvorixLink();
                await RefreshData();

                // An unfinished run of this grader is reopened with its saved lines. When there is
                // none, a new draft run is prepared and saved.
                var unfinishedProductionRun = await _productionRunService.FindUnfinishedByEggGraderIdAsync(_eggGrader.Id!.Value);
                if (unfinishedProductionRun == null)
                {
                    await PrepareNewProductionRunAsync();
                    return;
                }

                await LoadProductionRunAsync(unfinishedProductionRun.Id!.Value);
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show(ex.Message, "Erro - ProductionRunViewModel.LoadDataAsync", MessageDialogButton.Ok);
            }
        }

        /// <summary>
        /// Marks the current run finished and persists it, then prepares and saves a fresh draft
        /// run that replaces ProductionRunModel. ProductionRunModel_PropertyChanged calls this when
        /// the production system changes on a run past draft.
        /// </summary>
        private async Task FinishingAndStartNewAsync()
        {
            if (ProductionRunModel == null)
                return;

            ProductionRunModel.ProductionRunStatus = _productionRunStatuses.First(ps => ps.Code == "finished");
            await Save();
            await PrepareNewProductionRunAsync();
        }

        /// <summary>
        /// The new run is dated today and starts at the current time. It is placed at the grader's
        /// location, with the terminal's component and finished-product locations as origin and
        /// destination. The production system is looked up by the Id the current model holds; when
        /// nothing matches, SetupProductionRunModelAsync falls back to the first system.
        /// </summary>
        private async Task PrepareNewProductionRunAsync()
        {
            var newProductionRun = new ProductionRun
            {
                Date = DateTime.Today,
                StartDateTime = DateTime.Now,
                EggGrader = _eggGrader,
                PackingCenterLocation = _eggGrader.Location,
                ProductionRunStatus = _productionRunStatuses.First(ps => ps.Code == "draft"),
                EggProductionSystem = EggProductionSystems.FirstOrDefault(l => l.Id == ProductionRunModel.EggProductionSystemId),
                OriginLocation = _terminal.ComponentLocation,
                DestinationLocation = _terminal.FinishedProductLocation,
            };

            await SetupProductionRunModelAsync(newProductionRun);
        }

        /// <summary>
        /// Loads a run with its grader, status, products and supplies. The dotted include paths
        /// below bring along, in the same call, the product, BOM, packaging, order document and
        /// supply details the grids and dialogs read.
        /// </summary>
        private async Task LoadProductionRunAsync(Guid productionRunId)
        {
            var includedProperties = new string[] {
                    nameof(Data.Entities.ProductionRun.EggGrader),
                    $"{nameof(Data.Entities.ProductionRun.EggGrader)}.{nameof(Data.Entities.EggGrader.EggGraderType)}",
                    $"{nameof(Data.Entities.ProductionRun.EggGrader)}.{nameof(Data.Entities.EggGrader.LayingHouses)}",
                    $"{nameof(Data.Entities.ProductionRun.EggGrader)}.{nameof(Data.Entities.EggGrader.Location)}",
                    nameof(Data.Entities.ProductionRun.PackingCenterLocation),
                    nameof(Data.Entities.ProductionRun.ProductionRunStatus),

                    nameof(Data.Entities.ProductionRun.ProductionRunProducts),
                    $"{nameof(Data.Entities.ProductionRun.ProductionRunProducts)}.{nameof(Data.Entities.ProductionRunProduct.BOM)}",
                    $"{nameof(Data.Entities.ProductionRun.ProductionRunProducts)}.{nameof(Data.Entities.ProductionRunProduct.BOM)}.{nameof(Data.Entities.BOM.Lines)}",
                    $"{nameof(Data.Entities.ProductionRun.ProductionRunProducts)}.{nameof(Data.Entities.ProductionRunProduct.BOM)}.{nameof(Data.Entities.BOM.Lines)}.{nameof(Data.Entities.BOMLine.Product)}",
                    $"{nameof(Data.Entities.ProductionRun.ProductionRunProducts)}.{nameof(Data.Entities.ProductionRunProduct.BOM)}.{nameof(Data.Entities.BOM.Lines)}.{nameof(Data.Entities.BOMLine.Product)}.{nameof(Data.Entities.BOMLine.Product.ProductType)}",
                    $"{nameof(Data.Entities.ProductionRun.ProductionRunProducts)}.{nameof(Data.Entities.ProductionRunProduct.Product)}.{nameof(Data.Entities.Product.BOMs)}",
                    $"{nameof(Data.Entities.ProductionRun.ProductionRunProducts)}.{nameof(Data.Entities.ProductionRunProduct.Product)}.{nameof(Data.Entities.Product.BOMs)}.{nameof(Data.Entities.BOM.Lines)}",
                    $"{nameof(Data.Entities.ProductionRun.ProductionRunProducts)}.{nameof(Data.Entities.ProductionRunProduct.Product)}.{nameof(Data.Entities.Product.BOMs)}.{nameof(Data.Entities.BOM.Lines)}.{nameof(Data.Entities.BOMLine.Product)}",
                    $"{nameof(Data.Entities.ProductionRun.ProductionRunProducts)}.{nameof(Data.Entities.ProductionRunProduct.Product)}.{nameof(Data.Entities.Product.BOMs)}.{nameof(Data.Entities.BOM.Lines)}.{nameof(Data.Entities.BOMLine.Product)}.{nameof(Data.Entities.BOMLine.Product.ProductType)}",
                    $"{nameof(Data.Entities.ProductionRun.ProductionRunProducts)}.{nameof(Data.Entities.ProductionRunProduct.Product)}.{nameof(Data.Entities.Product.EggGrade)}",
                    $"{nameof(Data.Entities.ProductionRun.ProductionRunProducts)}.{nameof(Data.Entities.ProductionRunProduct.Product)}.{nameof(Data.Entities.Product.ProductEggSizeMappings)}",
                    $"{nameof(Data.Entities.ProductionRun.ProductionRunProducts)}.{nameof(Data.Entities.ProductionRunProduct.Product)}.{nameof(Data.Entities.Product.ProductEggSizeMappings)}.{nameof(Data.Entities.ProductEggSizeMapping.EggSize)}",
                    $"{nameof(Data.Entities.ProductionRun.ProductionRunProducts)}.{nameof(Data.Entities.ProductionRunProduct.Product)}.{nameof(Data.Entities.Product.ProductType)}",
                    $"{nameof(Data.Entities.ProductionRun.ProductionRunProducts)}.{nameof(Data.Entities.ProductionRunProduct.Product)}.{nameof(Data.Entities.Product.ProductPackagings)}",
                    $"{nameof(Data.Entities.ProductionRun.ProductionRunProducts)}.{nameof(Data.Entities.ProductionRunProduct.Product)}.{nameof(Data.Entities.Product.ProductPackagings)}.{nameof(Data.Entities.ProductPackaging.ProductPackagingLines)}",
                    $"{nameof(Data.Entities.ProductionRun.ProductionRunProducts)}.{nameof(Data.Entities.ProductionRunProduct.Product)}.{nameof(Data.Entities.Product.ProductPackagings)}.{nameof(Data.Entities.ProductPackaging.ProductPackagingLines)}.{nameof(Data.Entities.ProductPackagingLine.Product)}",
                    $"{nameof(Data.Entities.ProductionRun.ProductionRunProducts)}.{nameof(Data.Entities.ProductionRunProduct.Product)}.{nameof(Data.Entities.Product.ProductPackagings)}.{nameof(Data.Entities.ProductPackaging.ProductPackagingLines)}.{nameof(Data.Entities.ProductPackagingLine.Product)}.{nameof(Data.Entities.Product.ProductType)}",
                    $"{nameof(Data.Entities.ProductionRun.ProductionRunProducts)}.{nameof(Data.Entities.ProductionRunProduct.Product)}.{nameof(Data.Entities.Product.UOM)}",
                    $"{nameof(Data.Entities.ProductionRun.ProductionRunProducts)}.{nameof(Data.Entities.ProductionRunProduct.ProductPackaging)}",
                    $"{nameof(Data.Entities.ProductionRun.ProductionRunProducts)}.{nameof(Data.Entities.ProductionRunProduct.ProductPackaging)}.{nameof(Data.Entities.ProductPackaging.ProductPackagingLines)}",
                    $"{nameof(Data.Entities.ProductionRun.ProductionRunProducts)}.{nameof(Data.Entities.ProductionRunProduct.ProductPackaging)}.{nameof(Data.Entities.ProductPackaging.ProductPackagingLines)}.{nameof(Data.Entities.ProductPackagingLine.Product)}",
                    $"{nameof(Data.Entities.ProductionRun.ProductionRunProducts)}.{nameof(Data.Entities.ProductionRunProduct.ProductPackaging)}.{nameof(Data.Entities.ProductPackaging.ProductPackagingLines)}.{nameof(Data.Entities.ProductPackagingLine.Product)}.{nameof(Data.Entities.Product.ProductType)}",
                    $"{nameof(Data.Entities.ProductionRun.ProductionRunProducts)}.{nameof(Data.Entities.ProductionRunProduct.ProductionOrderDocument)}",
                    $"{nameof(Data.Entities.ProductionRun.ProductionRunProducts)}.{nameof(Data.Entities.ProductionRunProduct.ProductionState)}",

                    nameof(Data.Entities.ProductionRun.ProductionRunSupplies),
                    $"{nameof(Data.Entities.ProductionRun.ProductionRunSupplies)}.{nameof(Data.Entities.ProductionRunSupply.Lot)}",
                    $"{nameof(Data.Entities.ProductionRun.ProductionRunSupplies)}.{nameof(Data.Entities.ProductionRunSupply.EggProductionSystem)}",
                    $"{nameof(Data.Entities.ProductionRun.ProductionRunSupplies)}.{nameof(Data.Entities.ProductionRunSupply.Supplier)}",
                    $"{nameof(Data.Entities.ProductionRun.ProductionRunSupplies)}.{nameof(Data.Entities.ProductionRunSupply.Pavillion)}",
                    $"{nameof(Data.Entities.ProductionRun.ProductionRunSupplies)}.{nameof(Data.Entities.ProductionRunSupply.ProductionRunSupplyStatus)}",
                };

            // A missing run throws ProductionRunNotFoundException. LoadDataAsync, which awaits
            // this method, shows that exception in a dialog.
            var productionRun = await _productionRunService.FindByIdAsync(productionRunId, includedProperties);
            if (productionRun == null)
                throw new Shared.Data.Exceptions.ProductionRunNotFoundException();

            // The loaded references are swapped for the instances already held in
            // EggProductionSystems and OriginLocations, so the model points at the same objects
            // the pick lists contain. An Id with no match in those lists becomes null.
            if (productionRun.EggProductionSystemId.HasValue)
            {
                productionRun.EggProductionSystem = EggProductionSystems.FirstOrDefault(l => l.Id == productionRun.EggProductionSystemId);
            }

            if (productionRun.OriginLocationId.HasValue)
            {
                productionRun.OriginLocation = OriginLocations.FirstOrDefault(l => l.Id == productionRun.OriginLocationId);
            }

            // The destination list is rebuilt before its Id is matched, because the match reads
            // DestinationLocations. The rebuild reads the origin of the model still held in
            // ProductionRunModel, which is replaced only afterwards in
            // SetupProductionRunModelAsync.
            await RefreshDestinationLocations();

            if (productionRun.DestinationLocationId.HasValue)
            {
                productionRun.DestinationLocation = DestinationLocations.FirstOrDefault(l => l.Id == productionRun.DestinationLocationId);
            }

            await SetupProductionRunModelAsync(productionRun);
        }

        /// <summary>
        /// Wraps the entity in a new model, makes it current and then builds the views and event
        /// wiring around it.
        /// </summary>
        private async Task SetupProductionRunModelAsync(ProductionRun productionRun)
        {
            // Garantir tipo de mapa de producao
            ProductionRunModel = new ProductionRunModel(productionRun);
            // A run with no production system gets the first one in the list. First throws when
            // EggProductionSystems is empty.
            if (ProductionRunModel.EggProductionSystem == null)
            {
                ProductionRunModel.EggProductionSystem = EggProductionSystems.First();
            }

            // Guardar o processo de produção para garantir lote 
            if (!ProductionRunModel.Id.HasValue)
            {
                // A run without an Id gets a lot code and is saved at once. Its sequence number is
                // one above the highest among production lots for its date and packing centre.
                await RefreshProductionLotCode();
                await Save();
            }

            // New views are built over the new model's collections each time, since views made
            // earlier still point at the previous model's lists. Products sort by StateSortOrder,
            // then by StartDate with the most recent first.
            ProductionRunProductsView = new(ProductionRunModel.ProductionRunProducts);
            ProductionRunProductsView.SortDescriptions.Add(new SortDescription(nameof(ProductionRunProductModel.StateSortOrder), ListSortDirection.Descending));
            ProductionRunProductsView.SortDescriptions.Add(new SortDescription(nameof(ProductionRunProductModel.StartDate), ListSortDirection.Descending));

            // Supplies sort by SortOrder ascending and are grouped by status.
            // IdEqualityGroupDescription does the grouping, so separate status instances with the
            // same Id share one group.
            ProductionRunSuppliesView = new(ProductionRunModel.ProductionRunSupplies);
            ProductionRunSuppliesView.SortDescriptions.Add(new SortDescription(nameof(ProductionRunSupplyModel.SortOrder), ListSortDirection.Ascending));
            ProductionRunSuppliesView.GroupDescriptions.Add(new IdEqualityGroupDescription(nameof(ProductionRunSupplyModel.ProductionRunSupplyStatus)));

            // The model forwards change notices from itself and from every product and supply row.
            // The handlers re-evaluate commands and react to changes of date, production system
            // and status.
            ProductionRunModel.PropertyChanged += ProductionRunModel_PropertyChanged;
            ProductionRunModel.ProductionRunProductPropertyChanged += ProductionRunModel_ProductionRunProductPropertyChanged;
            ProductionRunModel.ProductionRunSupplyPropertyChanged += ProductionRunModel_ProductionRunSupplyPropertyChanged;

            // IsRunning is set directly from the loaded status. The status handler is attached
            // only after the model was built, so no notice from its construction reaches it.
            RefreshIsRunning();
            await RefreshReplenishments();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// This handler is async void because it handles an event. An exception thrown after an
        /// await here is not returned to the code that raised the property change.
        /// </summary>
        private async void ProductionRunModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(ProductionRunModel.EggGrader):
                    ShowEggGraderSettingsCommand.NotifyCanExecuteChanged();
                    break;

                // A new date gets a new lot code, numbered after the production lots already
                // stored for that date and packing centre. The task is not awaited, so the code
                // changes shortly after the date.
                case nameof(ProductionRunModel.Date):
                    _ = RefreshProductionLotCode();
                    break;

                case nameof(ProductionRunModel.EggProductionSystem):
                    if (ProductionRunModel.ProductionRunStatus != null)
                    {
                        // Caso altermos o modo de produção no momento do primeiro arranque não queremos voltar a terminar a execução
                        if (ProductionRunModel.ProductionRunStatus.Code is "draft" or "finished")
                            break;

                        // Changing the production system of a non-draft run finishes it and opens
                        // a new draft run. A draft run keeps its products and supplies. The model
                        // raises this notice twice (the system, then its Id); by the second the run
                        // is finished, and it is not finished again.
                        await FinishingAndStartNewAsync();
                    }
                    break;

                // Keeps IsRunning and the start and stop buttons in step with status changes made
                // by Start, Stop or FinishingAndStartNewAsync.
                case nameof(ProductionRunModel.ProductionRunStatus):
                    RefreshIsRunning();
                    break;
            }
        }

        /// <summary>
        /// Changes on products other than the selected one are ignored, because only the selected
        /// product drives command availability. The view is refreshed so that changes to state or
        /// start date re-sort the grid.
        /// </summary>
        private void ProductionRunModel_ProductionRunProductPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (sender is not ProductionRunProductModel item || item != SelectedProductionRunProduct)
                return;

            RemoveProductionCommand.NotifyCanExecuteChanged();
            StartProductionCommand.NotifyCanExecuteChanged();
            StopProductionCommand.NotifyCanExecuteChanged();
            ShowProductionStatsCommand.NotifyCanExecuteChanged();
            PrintPackagingLabelCommand.NotifyCanExecuteChanged();

            ProductionRunProductsView?.Refresh();
        }

        /// <summary>
        /// Same filter as for products. The move and activate commands refresh the supply view
        /// themselves after they renumber.
        /// </summary>
        private void ProductionRunModel_ProductionRunSupplyPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (sender is not ProductionRunSupplyModel item || item != SelectedProductionRunSupply)
                return;

            RemoveSupplyCommand.NotifyCanExecuteChanged();
            MoveUpSupplyCommand.NotifyCanExecuteChanged();
            MoveDownSupplyCommand.NotifyCanExecuteChanged();
            ActivateSupplyCommand.NotifyCanExecuteChanged();
        }

        /// <summary>
        /// Example: with production lots numbered 1 and 2 for the run's date and packing centre,
        /// the next sequence is 3. The code becomes "LP-", then the date as yyyyMMdd, then "-3".
        /// </summary>
        protected async Task RefreshProductionLotCode()
        {
            var sequence = await GetNextSequenceNumber();
            ProductionRunModel.LotCode = GenerateProductionLotCode(ProductionRunModel.Date, ProductionRunModel.PackingCenterLocation, sequence);
        }

        /// <summary>
        /// Counts only production lots (LotType.ProductionId) with the model's packing centre and
        /// date, so PackingCenterLocation must be set on the model.
        /// </summary>
        protected async Task<int> GetNextSequenceNumber()
        {
            var lotFilter = new LotFilter
            {
                LotTypeId = Data.Entities.LotType.ProductionId,
                PackingCenterLocationId = ProductionRunModel.PackingCenterLocation.Id,
                ProductionDate = ProductionRunModel.Date,
            };
            var lots = await _lotService.GetAllAsync(lotFilter);
            // Sequence numbers are nullable. Max ignores nulls, an empty list yields 0, and a list
            // of nulls also ends at 0 through GetValueOrDefault, so the result is at least 1. Lots
            // numbered 1, 4 and null give 5.
            return lots.Select(l => l.SequenceNumber).DefaultIfEmpty(0).Max().GetValueOrDefault() + 1;
        }

        protected string GenerateProductionLotCode(DateTime productionDate, Shared.Data.Entities.Location packingCenterLocation, int sequence)
        {
            return $"LP-{productionDate.ToString("yyyyMMdd")}-{sequence}";
        }

        /// <summary>
        /// Loads the session's terminal with its series, locations and grader. The load throws when
        /// the session has no terminal id, the terminal is not found or it has no grader. SeriesId
        /// and LocationId are dereferenced with ! and must be present.
        /// </summary>
        protected async Task RefreshTerminal()
        {
            if (_sessionManager.TerminalId == null)
                throw new InvalidOperationException("Sessão sem terminal");

            var includedProperties = new string[] { nameof(Data.Entities.Terminal.Series), nameof(Data.Entities.Terminal.Location), nameof(Data.Entities.Terminal.ComponentLocation), nameof(Data.Entities.Terminal.FinishedProductLocation), nameof(Data.Entities.Terminal.EggGrader), $"{nameof(Data.Entities.Terminal.EggGrader)}.{nameof(Data.Entities.EggGrader.Location)}" };
            _terminal = await _terminalService.FindByIdAsync(_sessionManager.TerminalId.Value, includedProperties)
                ?? throw new Exception("Terminal não encontrado");

            // Garantir uma classificadora
            _eggGrader = _terminal.EggGrader ?? throw new Exception("Terminal sem classificadora definida");
        
            _terminalSeries = await _seriesService.FindByIdAsync(_terminal.SeriesId!.Value);

            // Garantir edificio 
            _terminalBuilding = await _locationService.FindByIdAsync(_terminal.LocationId!.Value);
            // A terminal location that has a parent is replaced by that parent. Only one level is
            // climbed; a grandparent is not followed.
            if (_terminalBuilding!.ParentId.HasValue)
            {
                _terminalBuilding = await _locationService.FindByIdAsync(_terminalBuilding.ParentId.Value);
            }
        }

        /// <summary>
        /// Both refreshes start before either is awaited, and both finish before this method
        /// returns. Each one marshals its list updates onto the UI thread.
        /// </summary>
        protected async Task RefreshData()
        {
            await Task.WhenAll(new[]
            {
                RefreshEggProductionSystems(),
                RefreshOriginLocations(),
            });
        }

        /// <summary>
        /// Clears the bound list first, so it is empty rather than stale when the run has no
        /// grader. Otherwise the list is refilled with the stored products of the run's grader.
        /// </summary>
        protected async Task RefreshEggGraderProducts()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () => {

                EggGraderProducts.Clear();
                if (ProductionRunModel.EggGrader is null)
                    return;

                var eggGraderProducts = await _eggGraderProductService.GetByEggGraderIdAsync(ProductionRunModel.EggGrader.Id!.Value);
                EggGraderProducts.Clear();
                foreach (var item in eggGraderProducts)
                    EggGraderProducts.Add(item);
            });
        }

        /// <summary>
        /// Reloads all production systems and keeps the run's selection by Id. The chosen system is
        /// re-pointed to the fresh instance with the same Id, or set to null when it no longer
        /// exists or none was chosen.
        /// </summary>
        protected async Task RefreshEggProductionSystems()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () => {

                var eggProductionSystems = await _eggProductionSystemService.GetAllAsync();
                var selectedEggProductionSystemId = ProductionRunModel.EggProductionSystem?.Id;

                EggProductionSystems.Clear();
                foreach (var item in eggProductionSystems)
                    EggProductionSystems.Add(item);

                ProductionRunModel.EggProductionSystem = selectedEggProductionSystemId == null
                    ? null
                    : eggProductionSystems.FirstOrDefault(p => p.Id == selectedEggProductionSystemId);
            });
        }

        /// <summary>
        /// Lists the stock-holding locations under the terminal's building, so _terminalBuilding
        /// must already be loaded. The chosen origin is kept by Id, the same way the system list
        /// keeps its selection.
        /// </summary>
        protected async Task RefreshOriginLocations()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () => {

                var filter = new LocationFilter() { HasStock = true, ParentId = _terminalBuilding.Id!.Value };
                var locations = await _locationService.GetAllAsync(filter);

                var selectedOriginLocationId = ProductionRunModel.OriginLocation?.Id;

                OriginLocations.Clear();
                foreach (var item in locations)
                    OriginLocations.Add(item);

                ProductionRunModel.OriginLocation = selectedOriginLocationId == null
                    ? null
                    : locations.FirstOrDefault(p => p.Id == selectedOriginLocationId);

                // When nothing was selected, a location whose name contains "telvorix" is preferred,
                // ignoring case, then the first location.
                if (ProductionRunModel.OriginLocation == null && OriginLocations.Count() > 0)
                {
                    ProductionRunModel.OriginLocation = OriginLocations.FirstOrDefault(l => l.Name.Contains("telvorix", StringComparison.CurrentCultureIgnoreCase));
                    if (ProductionRunModel.OriginLocation == null)
                        ProductionRunModel.OriginLocation = OriginLocations.First();
                }
            });
        }

        /// <summary>
        /// Lists stock-holding sibling locations of the origin, leaving the list empty when there
        /// is no origin. A previous choice is kept by Id. Otherwise a location whose name contains
        /// "acabad", ignoring case, is preferred, and failing that the first one.
        /// </summary>
        protected async Task RefreshDestinationLocations()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () => {

                DestinationLocations.Clear();

                if (ProductionRunModel.OriginLocation == null)
                    return;

                // The parent is the origin's parent, or the origin itself when it has none. For an
                // origin inside a building, the destinations are that building's other
                // stock-holding children, with the origin excluded below.
                var originLocationParentId = ProductionRunModel.OriginLocation.ParentId ?? ProductionRunModel.OriginLocation.Id!.Value;

                var filter = new LocationFilter() { HasStock = true, ParentId = originLocationParentId! };
                var locations = await _locationService.GetAllAsync(filter);
                var siblingLocations = locations.Where(l => l.Id != ProductionRunModel.OriginLocation.Id).ToList();

                var selectedDestinationLocationId = ProductionRunModel.DestinationLocation?.Id;
                DestinationLocations.Clear();
                foreach (var item in siblingLocations)
                    DestinationLocations.Add(item);

                ProductionRunModel.DestinationLocation = selectedDestinationLocationId == null
                    ? null
                    : DestinationLocations.FirstOrDefault(p => p.Id == selectedDestinationLocationId);

                if (ProductionRunModel.DestinationLocation == null && DestinationLocations.Count() > 0)
                {
                    ProductionRunModel.DestinationLocation = DestinationLocations.FirstOrDefault(l => l.Name.Contains("acabad", StringComparison.CurrentCultureIgnoreCase));
                    if (ProductionRunModel.DestinationLocation == null)
                        ProductionRunModel.DestinationLocation = DestinationLocations.First();
                }
            });
        }

        #endregion

        #region Commands
        /// <summary>
        /// Opens the plan map for the run's production system as a modal dialog. The awaited
        /// completed task only gives the command its async signature, as in the stock map and
        /// settings commands.
        /// </summary>
        [RelayCommand]
        public async Task ShowProductionPlanMap()
        {
            Shared.Client.ViewModels.ProductionPlanMapViewModel viewModel = new(ProductionRunModel.EggProductionSystem);
            ProductionPlanMapDialog eggGraderSettingsDialog = new(viewModel);
            eggGraderSettingsDialog.ShowDialog();
            await Task.CompletedTask;
        }

        [RelayCommand]
        public async Task ShowProductionStockMap()
        {
            Shared.Client.ViewModels.ProductionStockMapViewModel viewModel = new(ProductionRunModel.EggProductionSystem);
            ProductionStockMapDialog eggGraderSettingsDialog = new(viewModel);
            eggGraderSettingsDialog.ShowDialog();
            await Task.CompletedTask;
        }

        /// <summary>
        /// The CanExecute method repeats the guard inside the command. The attribute on
        /// productionRunModel re-evaluates it when the model is replaced, and
        /// ProductionRunModel_PropertyChanged does so when the grader changes.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanShowEggGraderSettings))]
        public async Task ShowEggGraderSettings()
        {
            if (ProductionRunModel.EggGrader == null || ProductionRunModel.EggGrader.Id == null)
                return;

            EggGraderSettingsDialog eggGraderSettingsDialog = new(ProductionRunModel.EggGrader.Id.Value);
            eggGraderSettingsDialog.ShowDialog();
            await Task.CompletedTask;
        }
        protected bool CanShowEggGraderSettings()
        {
            if (ProductionRunModel.EggGrader == null)
                return false;

            if (ProductionRunModel.EggGrader.Id == null)
                return false;

            return true;
        }

        /// <summary>
        /// Asks the replenishment service for the current run's needs and flattens them into grid
        /// rows on the UI thread. A replenishment with two lines yields two rows. One with no lines
        /// still yields a single placeholder row with only Parent set, so it keeps its group in
        /// ReplenishmentsView.
        /// </summary>
        private async Task RefreshReplenishments()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () => {

                var replenishments = await _productionReplenishmentService.CalculateReplenishmentsAsync(ProductionRunModel);

                Replenishments.Clear();
                foreach (var replenishment in replenishments)
                {
                    if (replenishment.Lines.Count == 0)
                    {
                        var line = new ProductionReplenishmentLineModel()
                        {
                            Parent = replenishment
                        };

                        Replenishments.Add(line);
                    }
                    else
                    {
                        foreach (var item in replenishment.Lines)
                        {
                            Replenishments.Add(item);
                        }
                    }
                }

                // The view is refreshed after the rebuild so that the grouping by Parent and
                // IsRequired is recomputed.
                ReplenishmentsView!.Refresh();
            });
        }

        /// <summary>
        /// Adds a production from the detail dialog. A product returned already in the "inProgress"
        /// state is started before it joins the list, which takes its lanes from other products.
        /// The whole run is then saved and replenishments are recomputed. Nothing happens without a
        /// grader and production system, or when the dialog is cancelled.
        /// </summary>
        [RelayCommand]
        public async Task AddProduction()
        {
            if (ProductionRunModel.EggGrader == null)
                return;

            if (ProductionRunModel.EggProductionSystem == null)
                return;

            var productionRunProduct = ShowProductionProductDetailDialog();
            if (productionRunProduct == null)
                return;

            var item = new ProductionRunProductModel(productionRunProduct);
            if (item.ProductionState.Code == "inProgress")
            {
                await _StartProductionAsync(item);
            }
            
            ProductionRunModel.ProductionRunProducts.Add(item);
            await Save();
            await RefreshReplenishments();
        }

        /// <summary>
        /// Removes the selected product from the model's list and saves the run without it.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanRemoveProduction))]
        private async Task RemoveProduction()
        {
            if (SelectedProductionRunProduct == null)
                return;

            ProductionRunModel.ProductionRunProducts.Remove(SelectedProductionRunProduct);
            await Save();
            await RefreshReplenishments();
        }

        /// <summary>
        /// Removal is allowed when the product has no state, or when its state code is "pending",
        /// "stopped" or "ready". Any other state refuses it.
        /// </summary>
        private bool CanRemoveProduction()
        {
            if (SelectedProductionRunProduct == null)
                return false;

            if (SelectedProductionRunProduct.ProductionState != null)
            {
                var forbiddenStates = new List<string>() { "pending", "stopped", "ready" };
                if (!forbiddenStates.Contains(SelectedProductionRunProduct.ProductionState.Code))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Starts one product. Lanes it claims are taken from every other product, and another
        /// product left with no lanes while "inProgress" is set to "stopped". Example: another
        /// product on lanes "1" and "2" and this one on "2". The other keeps "1" and runs on; if it
        /// had only "2", it would stop. The first start sets StartDate and creates the order
        /// document, and a restart keeps both.
        /// </summary>
        private async Task _StartProductionAsync(ProductionRunProductModel productionRunProductModel)
        {
            // Removendo linhas de outras produções que estão ativas no momento
            foreach (var otherProductionRunModel in ProductionRunModel.ProductionRunProducts)
            {
                if (otherProductionRunModel == productionRunProductModel)
                    continue;

                foreach (var lane in otherProductionRunModel.Lanes.Where(lane => productionRunProductModel.Lanes.Contains(lane)).ToList())
                {
                    otherProductionRunModel.Lanes.Remove(lane);
                }

                // Caso essa produção fique sem pistas então a marcamos para paragem
                if (otherProductionRunModel.Lanes.Count == 0 && otherProductionRunModel.ProductionState.Code == "inProgress")
                {
                    otherProductionRunModel.ProductionState = _productionStates.First(ps => ps.Code == "stopped");
                }
            }

            if (productionRunProductModel.StartDate == null)
            {
                // Atualizar a data de inicio
                productionRunProductModel.StartDate = DateTime.Now;
            }

            // Preparar ordem de produção da produção

            var documentType = _documentTypes.First(dt => dt.Code == "OP");
            var documentStatus = _documentStatuses.First(ds => ds.Code == "in_progress");

            // The order document is created only once per product. It is saved right away,
            // separately from the run's Save, and the product keeps the instance the service
            // returns.
            if (productionRunProductModel.ProductionOrderDocument == null)
            {
                var document = new Document()
                {
                    Date = DateTime.Now,
                    Series = _terminalSeries,
                    DocumentType = documentType,
                    DocumentStatus = documentStatus,
                    OriginLocation = ProductionRunModel.OriginLocation,
                    DestinationLocation = ProductionRunModel.DestinationLocation,
                    Product = productionRunProductModel.Product,
                    BOM = productionRunProductModel.BOM,
                    ProductPackaging = productionRunProductModel.ProductPackaging,
                    ProductionLotCode = ProductionRunModel.LotCode,
                    QuantityPlanned = productionRunProductModel.PlannedQuantity,
                    QuantityProduced = 0,
                };
                document = await _documentService.SaveDocumentAsync(document);

                // Associar o documento a produção
                productionRunProductModel.ProductionOrderDocument = document;
            }

            // This is set last, so products left without lanes are already stopped when this one
            // turns "inProgress".
            productionRunProductModel.ProductionState = _productionStates.First(ps => ps.Code == "inProgress");
        }

        /// <summary>
        /// The guard repeats CanExecute, so the command does nothing unless the selected product
        /// qualifies at the moment it runs.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanStartProduction))]
        private async Task StartProduction()
        {
            if (!CanStartProduction())
                return;

            await _StartProductionAsync(SelectedProductionRunProduct!);
            await Save();
            await RefreshReplenishments();
        }

        /// <summary>
        /// Starting needs a selected product with at least one lane and a state of "draft",
        /// "pending", "stopped" or "ready".
        /// </summary>
        private bool CanStartProduction()
        {
            if (SelectedProductionRunProduct == null)
                return false;

            if (SelectedProductionRunProduct.ProductionState == null)
                return false;

            if (SelectedProductionRunProduct.Lanes.Count <= 0)
                return false;

            var allowedStateCodes = new List<string>() { "draft", "pending", "stopped", "ready" };
            if (!allowedStateCodes.Contains(SelectedProductionRunProduct.ProductionState.Code))
                return false;

            return true;
        }

        /// <summary>
        /// Stopping only changes the selected product's state and leaves its lanes assigned. A
        /// product started later on the same lanes therefore takes them from it.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanStopProduction))]
        private async Task StopProduction()
        {
            if (!CanStopProduction())
                return;

            SelectedProductionRunProduct!.ProductionState = _productionStates.First(ps => ps.Code == "stopped");
            await Save();
            await RefreshReplenishments();
        }
        private bool CanStopProduction()
        {
            if (SelectedProductionRunProduct == null)
                return false;

            if (SelectedProductionRunProduct.ProductionState == null)
                return false;

            var allowedStateCodes = new List<string>() { "inProgress" };
            if (!allowedStateCodes.Contains(SelectedProductionRunProduct.ProductionState.Code))
                return false;

            return true;
        }

        /// <summary>
        /// Shows the product detail dialog, either for a new product or for the given copy when
        /// editing. It passes in the distinct lanes of all in-progress products, which include the
        /// product's own lanes when an in-progress product is edited. Returns null on cancel or
        /// when the dialog gives no result.
        /// </summary>
        private ProductionRunProduct? ShowProductionProductDetailDialog(ProductionRunProduct? productionRunProduct = null)
        {
            if (ProductionRunModel.EggGrader == null)
                return null;

            if (ProductionRunModel.EggProductionSystem == null)
                return null;

            var laneNumbers = ProductionRunModel.ProductionRunProducts
                .Where(prp => prp.ProductionState?.Code == "inProgress")
                .SelectMany(prp => prp.Lanes)
                .Distinct()
                .ToList();

            var productionDetailDialog = new ProductionProductDetailDialog(ProductionRunModel.EggGrader, ProductionRunModel.EggProductionSystem, laneNumbers, productionRunProduct);
            var dialogResult = productionDetailDialog.ShowDialog();
            if (dialogResult != true || productionDetailDialog.Result == null)
                return null;

            return productionDetailDialog.Result;
        }

        /// <summary>
        /// Edits the selected product through a clone, so cancelling the dialog leaves the original
        /// untouched. An accepted edit replaces the row at the same index with a new model. This
        /// command does not call Save or RefreshReplenishments.
        /// </summary>
        [RelayCommand]
        private void ProductionGridDoubleClick()
        {
            if (ProductionRunModel.EggGrader == null)
                return;

            if (ProductionRunModel.EggProductionSystem == null)
                return;

            if (SelectedProductionRunProduct == null)
                return;

            var objToUpdate = SelectedProductionRunProduct;
            var clonedObject = SelectedProductionRunProduct.GetProductionRunProduct().GetClone();
            var outObject = ShowProductionProductDetailDialog(clonedObject);
            if (outObject == null)
                return;

            var outputModel = new ProductionRunProductModel(outObject);
            // The row may have left the list while the dialog was open, for example after a reload
            // replaced the model, and then the edit is dropped.
            var positionWhereUpdate = ProductionRunModel.ProductionRunProducts.IndexOf(objToUpdate);
            if (positionWhereUpdate < 0)
                return;

            ProductionRunModel.ProductionRunProducts[positionWhereUpdate] = outputModel;
        }

        /// <summary>
        /// Statistics are offered only for products in "inProgress", "stopped" or "finished". The
        /// command body repeats the CanExecute check.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanShowProductionStats))]
        private void ShowProductionStats()
        {
            if (SelectedProductionRunProduct == null)
                return;

            if (SelectedProductionRunProduct.ProductionState == null)
                return;

            var allowedStateCodes = new List<string>() { "inProgress", "stopped", "finished" };
            if (!allowedStateCodes.Contains(SelectedProductionRunProduct.ProductionState.Code))
                return;

            var productionDetailDialog = new ProductionStatusDialog(SelectedProductionRunProduct.GetProductionRunProduct());
            var dialogResult = productionDetailDialog.ShowDialog();
        }

        private bool CanShowProductionStats()
        {
            if (SelectedProductionRunProduct == null)
                return false;

            if (SelectedProductionRunProduct.ProductionState == null)
                return false;

            var allowedStateCodes = new List<string>() { "inProgress", "stopped", "finished" };
            if (!allowedStateCodes.Contains(SelectedProductionRunProduct.ProductionState.Code))
                return false;

            return true;
        }

        /// <summary>
        /// Prints a packaging label for the selected product using its first lane, whose text must
        /// parse as an integer. The label data come from the model's lane output for that lane
        /// number, and First throws InvalidOperationException when no output has it. The dialog
        /// supplies the printer, report file and number of copies.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanPrintPackagingLabel))]
        private async Task PrintPackagingLabel()
        {
            if (!CanPrintPackagingLabel())
                return;

            if (SelectedProductionRunProduct == null)
                return;

            if (SelectedProductionRunProduct.Lanes.Count == 0)
                return;

            if (!int.TryParse(SelectedProductionRunProduct.Lanes.First(), out var firstLane))
                return;

            var printPackagingLabelDialog = new PrintPackagingLabelDialog(SelectedProductionRunProduct);
            printPackagingLabelDialog.ShowDialog();

            // Printing goes ahead only when the dialog returned true and produced a result.
            if (printPackagingLabelDialog.DialogResult != true || !printPackagingLabelDialog.Result.HasValue)
                return;

            var output = printPackagingLabelDialog.Result.Value;

            // Preparar dados informação
            var laneOutput = ProductionRunModel.GetLaneOutputs().First(lo => lo.Lane == firstLane);

            var dto = new PackagingLabelDto
            {
                ProductName = laneOutput.ProductName,
                PackingCenterCode = laneOutput.PackingCenterCode,
                PackingCenterName = laneOutput.PackingCenterName,
                EggGradeCode = laneOutput.EggGrade,
                SizesCode = laneOutput.EggSize,
                SizesDescription = laneOutput.EggSizeDescription,
                PackingDate = laneOutput.PackingDate,
                BestBeforeDate = laneOutput.BestBeforeDate,
                LotNumber = laneOutput.LotCode,
                Quantity = laneOutput.Quantity,
                Gtin = laneOutput.GTIN,
            };
           
            await _documentPrintingService.PrintPackagingLabel(dto, output.SelectedPrinterName, output.SelectedReportFile.Id, output.SelectedCopies);
        }
        private bool CanPrintPackagingLabel()
        {
            if (SelectedProductionRunProduct == null)
                return false;

            if (SelectedProductionRunProduct.ProductionState == null)
                return false;

            var allowedStateCodes = new List<string>() { "inProgress", "stopped", "finished" };
            if (!allowedStateCodes.Contains(SelectedProductionRunProduct.ProductionState.Code))
                return false;


            return true;
        }

        /// <summary>
        /// Adds the supply chosen in the supply dialog as "waiting" at the end of the queue. Its
        /// SortOrder is one above the highest current value, so supplies at 0, 2 and 5 give 6, and
        /// an empty run gives 1.
        /// </summary>
        [RelayCommand]
        public async Task AddSupply()
        {
            if (ProductionRunModel.EggGrader == null)
                return;

            if (ProductionRunModel.EggProductionSystem == null)
                return;

            // Aguardar seleção de fornecimento
            var productionDetailDialog = new ProductionSupplyDetailDialog(ProductionRunModel.EggGrader, ProductionRunModel.EggProductionSystem);
            var dialogResult = productionDetailDialog.ShowDialog();
            if (dialogResult != true || productionDetailDialog.Result == null)
                return;

            // Definir estado de ativo
            var supply = productionDetailDialog.Result;
            // FirstOrDefault leaves the status null when no "waiting" code exists. Remove, move
            // and activate all require "waiting", so such a supply cannot use them.
            supply.ProductionRunSupplyStatus = _productionRunSupplyStatus.FirstOrDefault(s => s.Code == "waiting");

            // Definir prioridade
            int maxSortorder = ProductionRunModel.ProductionRunSupplies.Select(prs => prs.SortOrder).DefaultIfEmpty(0).Max();
            supply.SortOrder = maxSortorder + 1;

            // The status and order were set on the dialog's result, the same object wrapped here,
            // so both carry into the model.
            ProductionRunModel.ProductionRunSupplies.Add(new ProductionRunSupplyModel(productionDetailDialog.Result));

            await Save();
            await RefreshReplenishments();
        }

        /// <summary>
        /// Only a "waiting" supply can be removed here. Active supplies leave the run through
        /// ActivateSupply once they lose all their zones.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanRemoveSupply))]
        private async Task RemoveSupply()
        {
            if (SelectedProductionRunSupply == null)
                return;

            ProductionRunModel.ProductionRunSupplies.Remove(SelectedProductionRunSupply);

            await Save();
            await RefreshReplenishments();
        }
        private bool CanRemoveSupply()
        {
            if (SelectedProductionRunSupply == null)
                return false;

            if (SelectedProductionRunSupply.ProductionRunSupplyStatus?.Code != "waiting")
                return false;

            return true;
        }

        /// <summary>
        /// Moves the selected waiting supply up one place by renumbering. Active supplies come
        /// first and each gets SortOrder 0. The others are numbered 0, 1, 2 in their current order,
        /// and the selected one swaps numbers with the row before it. Example: waiting B=1, C=2,
        /// D=3 with C selected ends as B=1, C=0, D=2.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanMoveUpSupply))]
        private async Task MoveUpSupply()
        {
            if (SelectedProductionRunSupply == null)
                return;

            if (SelectedProductionRunSupply.ProductionRunSupplyStatus?.Code != "waiting")
                return;

            var orderedList = ProductionRunModel.ProductionRunSupplies
                .OrderBy(prs => prs.ProductionRunSupplyStatus?.Code == "active" ? 0 : 1)
                .ThenBy(prs => prs.SortOrder).ToList();

            int currentSortOrder = 0;
            ProductionRunSupplyModel? previousItem = null;
            foreach (var item in orderedList)
            {
                if (item.ProductionRunSupplyStatus?.Code == "active")
                {
                    item.SortOrder = 0;
                    continue;
                }

                // Caso apanhemos uma linha seleccionada fazer trocas com linha anterior
                if (item == SelectedProductionRunSupply && previousItem != null)
                {
                    item.SortOrder = previousItem.SortOrder;
                    previousItem.SortOrder = currentSortOrder;
                }
                else
                    item.SortOrder = currentSortOrder;

                currentSortOrder++;
                previousItem = item;
            }

            // Refrescar ordenação da grelha
            ProductionRunSuppliesView?.Refresh();

            await Save();
        }

        /// <summary>
        /// Moving up is refused for the row whose view position equals the number of active
        /// supplies. Example: with one active supply at index 0, a waiting one at index 1 cannot
        /// move up.
        /// </summary>
        private bool CanMoveUpSupply()
        {
            if (SelectedProductionRunSupply == null)
                return false;

            if (SelectedProductionRunSupply.ProductionRunSupplyStatus?.Code != "waiting")
                return false;

            var activeCount = ProductionRunModel.ProductionRunSupplies.Count(s => s.ProductionRunSupplyStatus?.Code == "active");

            int? currentIndex = ProductionRunSuppliesView?.IndexOf(SelectedProductionRunSupply);
            if (currentIndex == activeCount)
                return false;

            return true;
        }

        /// <summary>
        /// Mirror of MoveUpSupply: the swap happens on the row after the selected one, which takes
        /// the selected row's number while the selected row takes the next. Example: B=1, C=2, D=3
        /// with C selected ends as B=0, C=2, D=1.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanMoveDownSupply))]
        private async Task MoveDownSupply()
        {
            if (SelectedProductionRunSupply == null)
                return;

            if (SelectedProductionRunSupply.ProductionRunSupplyStatus?.Code != "waiting")
                return;

            var orderedList = ProductionRunModel.ProductionRunSupplies
                .OrderBy(prs => prs.ProductionRunSupplyStatus?.Code == "active" ? 0 : 1)
                .ThenBy(prs => prs.SortOrder).ToList();

            int currentSortOrder = 0;
            ProductionRunSupplyModel? previousItem = null;
            foreach (var item in orderedList)
            {
                if (item.ProductionRunSupplyStatus?.Code == "active")
                {
                    item.SortOrder = 0;
                    continue;
                }

                // Caso apanhemos uma linha seleccionada fazer trocas com linha anterior
                if (previousItem != null && previousItem == SelectedProductionRunSupply)
                {
                    item.SortOrder = previousItem.SortOrder;
                    previousItem.SortOrder = currentSortOrder;
                }
                else
                    item.SortOrder = currentSortOrder;

                currentSortOrder++;
                previousItem = item;
            }

            // Refrescar ordenação da grelha
            ProductionRunSuppliesView?.Refresh();

            await Save();
        }

        /// <summary>
        /// Moving down is refused for the row at the last position of the view, counted against all
        /// supplies in the run.
        /// </summary>
        private bool CanMoveDownSupply()
        {
            if (SelectedProductionRunSupply == null)
                return false;

            if (SelectedProductionRunSupply.ProductionRunSupplyStatus?.Code != "waiting")
                return false;

            var totalSupplies = ProductionRunModel.ProductionRunSupplies.Count();

            int? currentIndex = ProductionRunSuppliesView?.IndexOf(SelectedProductionRunSupply);
            if (currentIndex == totalSupplies - 1)
                return false;

            return true;
        }

        /// <summary>
        /// Activates the first waiting supply in queue order, but only when it belongs to the run's
        /// production system. Each active supply gives up the zones the new one covers, and one
        /// left with no zones is removed from the run. Example: active X on zones 1 and 2, new Y on
        /// 2 and 3. X keeps zone 1 and stays active; had X only zone 2, it would be dropped. Y then
        /// becomes "active" and the run is saved.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanActivateSupply))]
        private async Task ActivateSupply()
        {
            var nextWaitingSupply = GetFirstWaitingSupply();
            if (nextWaitingSupply == null)
                return;

            if (nextWaitingSupply.EggProductionSystem?.Id != ProductionRunModel.EggProductionSystem?.Id)
                return;

            var itemsToRemove = new List<ProductionRunSupplyModel>();

            // Buscar fornecimentos atualmente ativos
            foreach (var activeSupply in ProductionRunModel.ProductionRunSupplies.Where(prs => prs.ProductionRunSupplyStatus != null && prs.ProductionRunSupplyStatus.Code == "active"))
            {
                // Remover zonas que possam ser preenchidas pelo fornecimento novo
                foreach (var zoneToRemove in activeSupply.Zones.Where(zone => nextWaitingSupply.Zones.Contains(zone)).ToList())
                {
                    activeSupply.Zones.Remove(zoneToRemove);
                }

                // Caso o fornecimento ativo não tenha mais zonas, irá ser removido
                if (activeSupply.Zones.Count == 0)
                    itemsToRemove.Add(activeSupply);
            }

            // Remover itens que se tornaram obsoletos e ficaram sem zonas associadas
            foreach (var itemToRemove in itemsToRemove)
            {
                // Removal waits until the loop has ended, because the loop enumerates this same
                // collection.
                ProductionRunModel.ProductionRunSupplies.Remove(itemToRemove);
            }

            // Atualizar estado do proximo fornecimento a ser o ativo
            nextWaitingSupply.ProductionRunSupplyStatus = _productionRunSupplyStatus.First(s => s.Code == "active");

            // Refrescar ordenação da grelha
            ProductionRunSuppliesView?.Refresh();

            await Save();
            await RefreshReplenishments();
        }

        /// <summary>
        /// Finds the waiting supply with the lowest SortOrder. A tie goes to the supply placed
        /// earlier in ProductionRunSuppliesView. Example: two waiting supplies share SortOrder 1 at
        /// view positions 3 and 2, and the one at 2 wins. Returns null when nothing is waiting.
        /// </summary>
        private ProductionRunSupplyModel? GetFirstWaitingSupply()
        {
            var waitingProductionRunSupplies = ProductionRunModel.ProductionRunSupplies.Where(prs => prs.ProductionRunSupplyStatus?.Code == "waiting");

            if (!waitingProductionRunSupplies.Any())
                return null;

            var minSortOrder = waitingProductionRunSupplies.Min(prs => prs.SortOrder);
            var lastMaxSortOrderProductionRunSupplies = waitingProductionRunSupplies.Where(prs => prs.SortOrder == minSortOrder);

            if (!lastMaxSortOrderProductionRunSupplies.Any())
                return null;

            ProductionRunSupplyModel? firstWaitingSupply = lastMaxSortOrderProductionRunSupplies.First();
            foreach (var supply in lastMaxSortOrderProductionRunSupplies)
            {
                int? currentSupplyIndex = ProductionRunSuppliesView?.IndexOf(supply);
                int? previousFirstWaitingSupplyIndex = ProductionRunSuppliesView?.IndexOf(firstWaitingSupply);
                // When the view is null, both indexes are null and the comparison is false, so the
                // first tie in collection order is kept.
                if (currentSupplyIndex < previousFirstWaitingSupplyIndex)
                    firstWaitingSupply = supply;
            }

            return firstWaitingSupply;
        }

        /// <summary>
        /// Runs the same checks as ActivateSupply. The result does not depend on the selected
        /// supply, but the attribute on the selection and the supply change handler re-evaluate it.
        /// </summary>
        private bool CanActivateSupply()
        {
            var nextWaitingSupply = GetFirstWaitingSupply();
            if (nextWaitingSupply == null)
                return false;

            // Validar se o proximo fornecimento na lista pertence ao mesmo sistema
            if (nextWaitingSupply.EggProductionSystem?.Id != ProductionRunModel.EggProductionSystem?.Id)
                return false;

            return true;
        }

        /// <summary>
        /// For a required replenishment, searches stock of its product in the origin's building,
        /// excluding the origin itself. The picked stock is moved into the origin by an MS document
        /// that is saved at once. OriginLocationId must be set.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanAddReplenishment))]
        private async Task AddReplenishment()
        {
            if (SelectedReplenishment == null)
                return;

            if (!SelectedReplenishment.Parent.IsRequired)
                return;

            var searchDialog = new StockLevelSearchDialog(new InventoryFilter()
            {
                ProductId = SelectedReplenishment.Parent.Product!.Id!,
                ExcludedLocationIds = new List<Guid> { ProductionRunModel.OriginLocationId!.Value },
                BuildingId = ProductionRunModel.OriginLocation.ParentId
            });
            var dialogResult = searchDialog.ShowDialog();
            // The command continues when the dialog produced a Result, unless ShowDialog returned
            // null.
            if (dialogResult == null || searchDialog.Result == null)
                return;

            var document = await _stockMovementHelperService.CreateMSDocumentAsync(_terminalSeries!, searchDialog.Result, ProductionRunModel.OriginLocation);
            await _documentService.SaveDocumentAsync(document);

            _messageDialogManager.Show("Movimento de entrada realizado com sucesso.", "Sucesso", MessageDialogButton.Ok, MessageDialogIcon.Information);
        }

        private bool CanAddReplenishment()
        {
            if (SelectedReplenishment == null)
                return false;

            if (!SelectedReplenishment.Parent.IsRequired)
                return false;

            return true;
        }

        /// <summary>
        /// Moves stock of a not-required replenishment row back out. The stock history of its
        /// handling unit needs at least two entries, and its final entry must be at the stock's
        /// current location. The suggested target is the location of the last entry movement into a
        /// different location. Example: history of an entry at A then an entry at B, with the stock
        /// now at B, suggests A.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanReturnReplenishment))]
        private async Task ReturnReplenishment()
        {
            if (SelectedReplenishment == null)
                return;

            if (SelectedReplenishment.Parent.IsRequired)
                return;

            var existingStockLevel = SelectedReplenishment.StockLevel!;

            var history = await _inventoryService.GetStockHistoryAsync(existingStockLevel.Product!.Id!.Value, new()
            {
                HandlingUnitId = existingStockLevel.HandlingUnit!.Id
            });
            if (history.Count <= 1)
            {
                _messageDialogManager.Show("Erro interno - não é possível determinar o local de origem", "Erro Interno", MessageDialogButton.Ok, MessageDialogIcon.Error);
                return;
            }

            var firstHistoryItem = history.Last();
            if (firstHistoryItem.Location.Id != existingStockLevel.Location.Id)
            {
                _messageDialogManager.Show("Erro interno - descrepancia de local de stock", "Erro Interno", MessageDialogButton.Ok, MessageDialogIcon.Error);
                return;
            }

            var historyItem = history.LastOrDefault(m => m.Location.Id != existingStockLevel.Location.Id && 
                m.Direction == global::Data.Entities.Enums.StockMovementDirection.Entry);
            if (historyItem == null)
            {
                _messageDialogManager.Show("Erro interno - não é possível determinar o local de origem", "Erro Interno", MessageDialogButton.Ok, MessageDialogIcon.Error);
                return;
            }

            var targetLocation = historyItem.Location;
            // The dialog receives the suggested location and the whole quantity. Its result
            // supplies the location and quantity actually used.
            var searchDialog = new ProductionReturnReplenishmentDialog(existingStockLevel, targetLocation, existingStockLevel.Quantity);
            var dialogResult = searchDialog.ShowDialog();
            if (dialogResult == null || searchDialog.Result == null)
                return;

            var (selectedTargetLocation, selectedMovedQuantity) = searchDialog.Result.Value;

            // The document moves the quantity picked in the dialog of the existing stock level to
            // the chosen location.
            var document = await _stockMovementHelperService.CreateMSDocumentAsync(_terminalSeries!, existingStockLevel, selectedTargetLocation, selectedMovedQuantity);
            await _documentService.SaveDocumentAsync(document);

            _messageDialogManager.Show("Movimento de saida realizado com sucesso.", "Sucesso", MessageDialogButton.Ok, MessageDialogIcon.Information);
        }

        private bool CanReturnReplenishment()
        {
            if (SelectedReplenishment == null)
                return false;

            if (SelectedReplenishment.Parent.IsRequired)
                return false;

            return true;
        }

        /// <summary>
        /// Puts the run in progress after checks in this order: origin and destination set, at
        /// least one product, at least one supply, and no required replenishment with zero stock.
        /// Each failure shows its own validation message and leaves the status unchanged.
        /// </summary>
        [RelayCommand]
        private async Task Start()
        {
            if (!Validate())
                return;

            if (ProductionRunModel.ProductionRunProducts.Count == 0) {
                _messageDialogManager.Show("Sem produções", "Erro Validação", MessageDialogButton.Ok, MessageDialogIcon.Error);
                return;
            }

            if (ProductionRunModel.ProductionRunSupplies.Count == 0)
            {
                _messageDialogManager.Show("Sem fornecimentos", "Erro Validação", MessageDialogButton.Ok, MessageDialogIcon.Error);
                return;
            }

            // Rows share their Parent, so Distinct reduces them to one check per replenishment,
            // and only required ones count. Example: one required replenishment with Stock 0
            // blocks the start even when another has plenty.
            var unfulfilledReplenishments = Replenishments.Select(rl => rl.Parent).Where(r => r.IsRequired)
                .Distinct();
            var replenishmentsReady = true;
            foreach (var replenishment in unfulfilledReplenishments) {

                if (replenishment.Stock == 0)
                    replenishmentsReady = false;
            }

            if (!replenishmentsReady)
            {
                _messageDialogManager.Show("Abastecimentos em falta", "Erro Validação", MessageDialogButton.Ok, MessageDialogIcon.Error);
                return;
            }

            ProductionRunModel.ProductionRunStatus = _productionRunStatuses.First(prs => prs.Code == "in_progress");
            await Save();
        }

        /// <summary>
        /// Stops the run without any check. The status change also clears IsRunning through
        /// ProductionRunModel_PropertyChanged.
        /// </summary>
        [RelayCommand]
        private async Task Stop()
        {
            ProductionRunModel.ProductionRunStatus = _productionRunStatuses.First(prs => prs.Code == "stopped");
            await Save();
        }

        /// <summary>
        /// Checks only that both origin and destination are chosen, and reports the first one
        /// missing.
        /// </summary>
        private bool Validate()
        {
            // Validar se foi seleccionado armazem componentes
            if (ProductionRunModel.OriginLocation == null)
            {
                _messageDialogManager.Show("Armazem Componentes inválido ou vazio", "Erro Validação", MessageDialogButton.Ok, MessageDialogIcon.Error);
                return false;
            }

            // Validar se foi seleccionado armazem produto acabado
            if (ProductionRunModel.DestinationLocation == null)
            {
                _messageDialogManager.Show("Armazem Produto Acabado inválido ou vazio", "Erro Validação", MessageDialogButton.Ok, MessageDialogIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Persists the whole run in one service call. Products and supplies come from the model's
        /// current lists, so rows removed from those lists are absent from what is sent.
        /// </summary>
        private async Task Save()
        {
            // Salvar execução de produção
            var productionRun = ProductionRunModel.GetProductionRun();

            // Only products and supplies with TelvorixId 0 are persisted. Rows built from machine
            // state carry the machine's non-zero id and stay in memory only.
            productionRun.ProductionRunProducts = productionRun.ProductionRunProducts?.Where(p => p.TelvorixId == 0).ToList() ?? new();
            // The same rule applies to supplies: rows with a non-zero TelvorixId are never sent to the
            // service.
            productionRun.ProductionRunSupplies = productionRun.ProductionRunSupplies?.Where(p => p.TelvorixId == 0).ToList() ?? new();
            await _productionRunService.SaveAsync(productionRun);
        }

        [RelayCommand]
        private async Task FinishProductReceive1()
        {
            if (ProductionRunProductsView == null)
                return;

            if (ProductionRunProductsView.Count < 1)
                return;

            if (!(ProductionRunProductsView.GetItemAt(0) is ProductionRunProductModel))
                return;

            var apiClient = Shared.DI.Infrastructure.ServiceLocator.GetRequiredService<IApiClient>();

            var httpClient = new HttpClient();
            var domain = $"http://{apiClient.Domain}:{apiClient.Port}";

            var apiUrl = $"api/EggGraders/5ffa1109-5aae-4e6e-babf-0ae497e5ba27/ProductionRuns/current/BoxTest";
            var url = domain + "/" + apiUrl;

            var body = new FormUrlEncodedContent(new Dictionary<string, string>()
            {
                {"gtin" , "john"},
            });
            var response = await httpClient.PostAsync(url, body);

                int statusCodeInt = (int)response.StatusCode;
                string statusCodeName = response.StatusCode.ToString();
                string responseText = await response.Content.ReadAsStringAsync();
    
                var text = $"{statusCodeInt}({statusCodeName})";
                if (!string.IsNullOrWhiteSpace(responseText))
                    text += $": {responseText}";

                if (response.IsSuccessStatusCode)
                {
                    _messageDialogManager.Show(text, "Sucesso", MessageDialogButton.Ok, MessageDialogIcon.Success);
                }
                else
                {
                    _messageDialogManager.Show(text, "Erro", MessageDialogButton.Ok, MessageDialogIcon.Error);
                }
        }

        #endregion

        #region Value Converters
        /// <summary>
        /// Returns the value of the Id property of any object through reflection. It returns null
        /// for a null value or for a type with no Id property, and converting back is not
        /// supported.
        /// </summary>
        public class IdGroupConverter : IValueConverter
        {
            public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
            {
                if(value == null)
                    return null!;

                return value.GetType().GetProperty("Id")?.GetValue(value)!;
            }

            public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
            {
                throw new System.NotSupportedException();
            }
        }

        /// <summary>
        /// Groups items by a property but decides group membership by comparing the Id properties
        /// of the group name and the item's value, not the objects themselves. Two different status
        /// instances with the same Id fall into one group. A null on either side never matches, and
        /// values with no Id property both read as null and so match each other.
        /// </summary>
        public class IdEqualityGroupDescription : PropertyGroupDescription
        {
            public IdEqualityGroupDescription(string propertyName) : base(propertyName) { }
            public override object GroupNameFromItem(object item, int level, CultureInfo culture)
            {
                return base.GroupNameFromItem(item, level, culture);
            }

            public override bool NamesMatch(object groupName, object itemName)
            {
                if (groupName == null || itemName == null)
                    return false;

                var property1Value = groupName.GetType().GetProperty("Id")?.GetValue(groupName);
                var property2Value = itemName.GetType().GetProperty("Id")?.GetValue(itemName);

                return object.Equals(property1Value, property2Value);
            }
        }
        #endregion
    }
}
