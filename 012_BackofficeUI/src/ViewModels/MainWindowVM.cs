/*
 * Backs the main window, turning menu actions into windows and tracking a few bound display flags.
 * The constructor stores injected services and builds the version text. InitializeAsync must run
 * after a user is in the session; it reads that user and sets the super-user flag. Most commands
 * route through ShowSingletonWindow, so each screen type has at most one open window that is
 * reused. CheckServerUpdates compares the server's running version with the newest release and
 * applies an update only after the user confirms.
 */
using Backoffice.UI.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using Shared.Client.Interfaces;
using Shared.Client.Managers;
using Shared.Client.Services;
using Shared.Data.Entities;
using Shared.Interfaces;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Shared.Client.Enums;

#pragma warning disable CS8618

namespace Backoffice.UI.ViewModels
{
    public partial class MainWindowVM : ObservableObject
    {
        private readonly IApiClient _apiClient;
        private readonly IAppHelperService _appHelperService;
        private readonly ILogger _logger;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly ApiReleaseService _releaseService;
        private readonly SessionManager _sessionManager;
        private readonly IUserService _userService;

        #region Properties
        /// <summary>
        /// The toolkit generates a public VersionString property from this field; the constructor
        /// sets it once and nothing here changes it afterwards.
        /// </summary>
        [ObservableProperty] string versionString = string.Empty;
        [ObservableProperty] private TabItem selectedTab;
        /// <summary>
        /// Starts false and is only ever set to true in InitializeAsync, so it stays false until
        /// that call succeeds.
        /// </summary>
        [ObservableProperty] bool isSuperUser;
        public ObservableCollection<TabItem> Tabs { get; set; } = new ObservableCollection<TabItem>();
        #endregion

        /// <summary>
        /// The view subscribes to close itself; when nothing is subscribed, ExitClick does nothing.
        /// </summary>
        public event Action? RequestClose;

        #region Constructor
        /// <summary>
        /// The logger is requested as ILogger&lt;MainWindow&gt; so that resolution picks the main
        /// window's category, but it is stored as the non-generic interface.
        /// </summary>
        public MainWindowVM(IApiClient apiClient,
                            IAppHelperService appHelperService,
                            ILogger<MainWindow> logger,
                            IMessageDialogManager messageDialogManager,
                            ApiReleaseService releaseService,
                            SessionManager sessionManager,
                            IUserService userService)
        {
            _apiClient = apiClient;
            _appHelperService = appHelperService;
            _logger = logger;
            _messageDialogManager = messageDialogManager;
            _releaseService = releaseService;
            _sessionManager = sessionManager;
            _userService = userService;

            // Builds the title text from the helper's runtime version, for example "v2.3.1"
            // appended after the product name.
            VersionString = $"Bralebex v{_appHelperService.RuntimeVersion}";
        }

        /// <summary>
        /// Must be awaited after login and before relying on IsSuperUser; it throws if the session
        /// has no user id or the id no longer matches a user.
        /// </summary>
        public async Task InitializeAsync()
        {
            if (!_sessionManager.UserId.HasValue)
                throw new Exception("User is not logged in. Cannot initialize MainWindow.");

            // Value is safe here because the HasValue check above returns early by throwing.
            User? currentUser = await _userService.FindByIdAsync(_sessionManager.UserId.Value);
            if (currentUser is null)
                throw new Exception("User not found. Cannot initialize MainWindow.");

            // Compares against the literal username with ordinal, case-sensitive string equality,
            // so "SA" would not match.
            if(currentUser.Username == "sa")
                IsSuperUser = true;
        }

        /// <summary>
        /// Requires a parameterless constructor, so each window must build its own view model and
        /// dependencies rather than receive them from this class.
        /// </summary>
        private void ShowSingletonWindow<T>() where T : Window, new()
        {
            // Searches only the application's currently open windows; a closed window drops out of
            // this list, so the next call creates a fresh one.
            var existing = Application.Current.Windows.OfType<T>().FirstOrDefault();

            if (existing == null)
            {
                // A new window shows without an owner and without blocking, so the main window
                // stays usable.
                existing = new T();
                existing.Show();
            }
            else
            {
                // Restores a minimized window first so that Activate brings up a visible window
                // rather than only focusing a taskbar entry.
                if (existing.WindowState == WindowState.Minimized)
                    existing.WindowState = WindowState.Normal;

                existing.Activate();
            }
        }
        #endregion

        #region Commands
        #region Main
        /// <summary>
        /// Each [RelayCommand] method makes the toolkit generate a command property named after the
        /// method plus "Command", such as ExitClickCommand, which the view binds to.
        /// </summary>
        [RelayCommand]
        public void ExitClick()
        {
            RequestClose?.Invoke();
        }

        [RelayCommand]
        public void ShowStockLevels()
        {
            ShowSingletonWindow<StockLevelIndexWindow>();
        }
        #endregion

        #region DropDown
        [RelayCommand]
        public void ShowLotIndex()
        {
            ShowSingletonWindow<LotIndexWindow>();
        }

        [RelayCommand]
        public void ShowTraceability()
        {
            ShowSingletonWindow<TraceabilityWindow>();
        }
        #endregion

        #region Administrative
        /// <summary>
        /// The generated command here is UsersCommand, since the method name has no "Show" prefix.
        /// </summary>
        [RelayCommand]
        public void Users()
        {
            ShowSingletonWindow<UserIndexWindow>();
        }

        [RelayCommand]
        public void ShowReports()
        {
            ShowSingletonWindow<ReportIndexWindow>();
        }
        #endregion

        #region Registers Entities
        [RelayCommand]
        public void ShowEmployees()
        {
            ShowSingletonWindow<EmployeeIndexWindow>();
        }

        [RelayCommand]
        public void ShowCustomers()
        {
            ShowSingletonWindow<CustomerIndexWindow>();
        }

        [RelayCommand]
        public void ShowSuppliers()
        {
            ShowSingletonWindow<SupplierIndexWindow>();
        }

        [RelayCommand]
        public void ShowDrivers()
        {
            ShowSingletonWindow<DriverIndexWindow>();
        }

        [RelayCommand]
        public void ShowVehicles()
        {
            ShowSingletonWindow<VehicleIndexWindow>();
        }

        [RelayCommand]
        public void ShowLocations()
        {
            ShowSingletonWindow<LocationIndexWindow>();
        }

        [RelayCommand]
        public void ShowUOMs()
        {
            ShowSingletonWindow<UOMIndexWindow>();
        }

        [RelayCommand]
        public void ShowHandlingUnitTypes()
        {
            ShowSingletonWindow<HandlingUnitTypeIndexWindow>();
        }

        [RelayCommand]
        public void ShowProducts()
        {
            ShowSingletonWindow<ProductIndexWindow>();
        }

        [RelayCommand]
        public void ShowTerminals()
        {
            ShowSingletonWindow<TerminalIndexWindow>();
        }

        [RelayCommand]
        public void ShowPackSpecs()
        {
            ShowSingletonWindow<PackSpecIndexWindow>();
        }

        [RelayCommand]
        public void ShowTerminalTemplates()
        {
            ShowSingletonWindow<TerminalTemplateIndexWindow>();
        }

        [RelayCommand]
        public void ShowSeries()
        {
            ShowSingletonWindow<SeriesIndexWindow>();
        }

        /// <summary>
        /// Opens a single detail window rather than an index, and is still limited to one instance
        /// by ShowSingletonWindow.
        /// </summary>
        [RelayCommand]
        public void ShowCompany()
        {
            ShowSingletonWindow<CompanyDetailWindow>();
        }

        [RelayCommand]
        public void ShowEggGraders()
        {
            ShowSingletonWindow<EggGraderIndexWindow>();
        }

        [RelayCommand]
        public void ShowEggSizes()
        {
            ShowSingletonWindow<EggSizeIndexWindow>();
        }
        #endregion

        #region Document
        [RelayCommand]
        public void ShowDocumentGR()
        {
            ShowSingletonWindow<DocumentGRIndexWindow>();
        }

        [RelayCommand]
        public void ShowDocumentAS()
        {
        }

        [RelayCommand]
        public void ShowDocumentGT()
        {
            ShowSingletonWindow<DocumentGTIndexWindow>();
        }

        [RelayCommand]
        public void ShowDocumentMS()
        {
            ShowSingletonWindow<DocumentMSIndexWindow>();
        }

        [RelayCommand]
        public void ShowDocumentRM()
        {
            ShowSingletonWindow<DocumentRMIndexWindow>();
        }

        [RelayCommand]
        public void ShowDocumentRF()
        {
            ShowSingletonWindow<DocumentRFIndexWindow>();
        }

        [RelayCommand]
        public void ShowDocumentEC()
        {
            ShowSingletonWindow<DocumentECIndexWindow>();
        }

        [RelayCommand]
        public void ShowDocumentDF()
        {
            ShowSingletonWindow<DocumentDFIndexWindow>();
        }

        [RelayCommand]
        public void ShowDocumentEX()
        {
            ShowSingletonWindow<DocumentEXIndexWindow>();
        }

        [RelayCommand]
        public void ShowDocumentOP()
        {
            ShowSingletonWindow<DocumentOPIndexWindow>();
        }

        [RelayCommand]
        public void ShowDocumentSI()
        {
            ShowSingletonWindow<DocumentSIIndexWindow>();
        }
        #endregion
        #region Updates
        /// <summary>
        /// Because this method returns Task, the toolkit generates an asynchronous command that
        /// awaits it.
        /// </summary>
        [RelayCommand]
        public async Task CheckServerUpdates()
        {
            // The running server version is read first so the candidate release can be compared
            // with it.
            var serverVersion = await _apiClient.Hub.Release_GetServerVersionAsync();
            var newVersion = await _releaseService.CheckForServerUpdatesAsync();

            // An update is offered only when a release exists and is strictly newer; for example,
            // a server at 1.4 with release 1.4 gets the no-updates dialog, while release 1.5 gets
            // the Yes/No prompt.
            if (newVersion is null || newVersion <= serverVersion)
            {
                _messageDialogManager.Show("Não existem atualizações disponíveis.", "Pesquisa por Atualizações", MessageDialogButton.Ok, MessageDialogIcon.Information);
            }
            else
            {
                MessageDialogResult result = _messageDialogManager.Show("Está disponível uma nova versão.\nPretende atualizar?", "Atualização Disponível", MessageDialogButton.YesNo);

                // Only an explicit Yes proceeds. Any other result, such as the dialog being
                // dismissed some other way, cancels the update.
                if (result != MessageDialogResult.Yes)
                    return;

                // Receives the same version object that passed the comparison, so the applied
                // release is the one the user confirmed.
                await _releaseService.ApplyServerUpdateAsync(newVersion);
            }
        }
        #endregion
        #endregion
    }
}
