/*
 * Boots the barn-entry WPF client. Main builds the DI container, publishes it through
 * ServiceLocator, sets up Serilog file logging, stops when the installed and running versions
 * differ, runs Velopack's startup hooks, and then creates and runs App. OnStartup migrates the
 * local database and starts report initialization in the background. It asks for API host, port
 * and terminal id when settings lack them, then connects to the API. The API client's Connected
 * event drives the rest: an older client is updated through Velopack when installed, otherwise the
 * local data is synced and login opens. Login and the terminal window then alternate until login
 * is cancelled, which shuts the app down.
 */
using BarnEntry.Configuration;
using BarnEntry.Infrastructure;
using BarnEntry.Managers;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Serilog;
using Serilog.Events;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Managers;
using Shared.Client.Models;
using Shared.Client.Services;
using Shared.Client.ViewModels;
using Shared.Client.Wpf.Dialogs;
using Shared.Client.Wpf.Helper;
using Shared.Client.Wpf.ViewModels;
using Shared.Client.Wpf.Windows;
using Shared.Common.Enums;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Velopack;
using Velopack.Locators;

namespace BarnEntry.WPF
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// All services below are resolved from ServiceLocator in the constructor, so Main must set
        /// ServiceLocator.ServiceProvider before creating App.
        /// </summary>
        private readonly IAppHelperService _appHelperService;
        private readonly ApiReleaseService _releaseService;
        private readonly IApiClient _apiClient;
        private readonly Microsoft.Extensions.Logging.ILogger<Application> _logger;
        private readonly SessionManager _sessionManager;
        private readonly IUIThreadHelper _uiThreadHelper;
        /// <summary>
        /// True only while ShowLogin's modal dialog is up; OnConnected checks it so a connection
        /// arriving during login does not open a second login window.
        /// </summary>
        private bool IsLoginWindowOpen { get; set; } = false;

        /// <summary>
        /// Static so the Velopack OnRestarted hook in static Main can set it before App exists;
        /// OnConnected reads it to detect that the client is still older than the server after an
        /// update restart.
        /// </summary>
        private static bool _restarted = false;

        /// <summary>
        /// WPF windows need a single-threaded apartment thread; Main and App.Run both run on it.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {

            var services = new Microsoft.Extensions.DependencyInjection.ServiceCollection();
            Infrastructure.ServiceConfiguration.ConfigureServices(services);
            var provider = services.BuildServiceProvider();
            // ServiceLocator is the static access point used from here on, including App's
            // constructor and UpgradeApplication.
            ServiceLocator.ServiceProvider = provider;

            var helper = ServiceLocator.GetRequiredService<IAppHelperService>();
            // Relative paths used later resolve against helper.BaseDirectory rather than the
            // directory the process was launched from.
            Directory.SetCurrentDirectory(helper.BaseDirectory);

            // Logs Information and above, and Entity Framework Core only from Warning, to a daily
            // rolling file in LogsDirectory; the 1024 * 1024 * 1024 argument caps each file at
            // 1,073,741,824 bytes.
            Log.Logger = new LoggerConfiguration()
                .MinimumLevel.Information()
                .MinimumLevel.Override("Microsoft.EntityFrameworkCore", LogEventLevel.Warning)
                .WriteTo.File(Path.Join(helper.LogsDirectory, $"logfile.txt"), LogEventLevel.Verbose,
                    "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}", null, 1024 * 1024 * 1024, rollingInterval: RollingInterval.Day)
                .CreateLogger();

            // Create an ILogger<Application> instance
            var loggerFactory = new Microsoft.Extensions.Logging.LoggerFactory().AddSerilog();
            // This logger writes through the static Serilog logger configured above and is a
            // separate instance from the ILogger<Application> that App resolves from the
            // container.
            var logger = loggerFactory.CreateLogger<Application>();

           
            try
            {

                logger.LogInformation($"IsInstalled: {helper.IsInstalled}");
                logger.LogInformation($"RuntimeVersion: {helper.RuntimeVersion}");
                logger.LogInformation($"InstalledVersion: {helper.InstalledVersion}");

                // An installed copy whose running build differs from its recorded installed
                // version returns from Main before Velopack or any window runs; uninstalled runs
                // skip the check.
                if (helper.IsInstalled && helper.RuntimeVersion != helper.InstalledVersion)
                {
                    MessageBox.Show($"Erro interno, differença de versões ({helper.RuntimeVersion} - {helper.InstalledVersion})");
                    return;
                }

                // Velopack's hooks run before any UI; auto-apply is off so a downloaded package is
                // not applied at startup, and OnConnected decides when to apply one.
                VelopackApp.Build().SetAutoApplyOnStartup(false)
                    .OnFirstRun((v) =>
                    {
                    })
                    .OnBeforeUpdateFastCallback((v) =>
                    {
                        logger.LogInformation($"WithBeforeUpdateFastCallback: {v}");
                    })
                    .OnAfterUpdateFastCallback((v) =>
                    {
                        logger.LogInformation($"WithAfterUpdateFastCallback: {v}");
                    })
                     .OnRestarted((v) =>
                     {
                         // Records that this process was started after an update restart.
                         _restarted = true;
                         logger.LogInformation($"WithRestarted: {v}");
                     })
                     .Run();

                var app = new App();
                app.InitializeComponent();
                app.Run();

            }
            catch (Exception e)
            {
                // Catches failures from the setup above and anything escaping app.Run; after the
                // message Main returns and the process ends.
                logger.LogError(e, "Unhandled exception");
                MessageBox.Show("Unhandled exception: " + e.ToString());
            }

        }

        /// <summary>
        /// Both global handlers only log; the dispatcher handler leaves e.Handled unset, so WPF
        /// still treats a UI exception as unhandled.
        /// </summary>
        public App()
        {
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException);
            
            _releaseService = ServiceLocator.GetRequiredService<ApiReleaseService>();
            _appHelperService = ServiceLocator.GetRequiredService<IAppHelperService>();
            _apiClient = ServiceLocator.GetRequiredService<IApiClient>();
            _logger = ServiceLocator.GetRequiredService<Microsoft.Extensions.Logging.ILogger<Application>>()!;
            _sessionManager = ServiceLocator.GetRequiredService<SessionManager>();
            _uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();

        }

        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            Serilog.Log.Error(e.Exception, "An unhandled UI exception occurred.");
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Serilog.Log.Error(e.ExceptionObject as Exception, "An unhandled exception occurred.");
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // Flushes buffered Serilog output to the log file before the application exits
            // normally.
            Log.CloseAndFlush();
            base.OnExit(e);
        }

        protected override async void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // Designer hosts also create App; returning keeps them from migrating the database or
            // connecting.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                return;
            }

            try
            {

                // With explicit shutdown, closing the terminal window or a dialog does not end the
                // app, which lets MainWindow_Closed reopen login; Current.Shutdown or
                // Environment.Exit ends it.
                ShutdownMode = ShutdownMode.OnExplicitShutdown;

                // Runs synchronously before connecting, so migrations finish before OnConnected
                // syncs data; a failure exits the process inside UpgradeApplication.
                UpgradeApplication();
                // Not awaited, so startup continues while reports initialize.
                InitReportManager();


                // Show main window

                MainWindow = new Window();

                var settingsManager = ServiceLocator.GetRequiredService<SettingsManager>();

                var appSettings = settingsManager.LoadSettings();

                // A blank host, a port of 0 or a blank terminal id opens the configuration dialog;
                // cancelling it or getting a null result shuts down, otherwise the three values
                // are saved before connecting.
                if (string.IsNullOrWhiteSpace(appSettings.ApiHost) || appSettings.ApiPort == 0 || string.IsNullOrWhiteSpace(appSettings.TerminalId))
                {
                    var setup = ActivatorUtilities.CreateInstance<ConfigurationViewModel>(ServiceLocator.ServiceProvider, appSettings);
                    var dialog = new ConfigurationDialog(setup);
                    if (!dialog.ShowDialog().GetValueOrDefault())
                    {
                        Current.Shutdown();
                        return;
                    }
                    var result = dialog.Result;
                    if (result is null)
                    {
                        Current.Shutdown();
                        return;
                    }
                    appSettings.ApiHost = result.ApiHost;
                    appSettings.ApiPort = result.ApiPort;
                    appSettings.TerminalId = result.TerminalId;
                    settingsManager.SaveSettings(appSettings);
                }


                // TerminalId goes through Guid.Parse unchecked, so a non-GUID value throws into
                // the catch below. A failed first connection shows login at once; a successful one
                // leaves showing login to OnConnected.
                var res = await Connect(appSettings.ApiHost, appSettings.ApiPort, Guid.Parse(appSettings.TerminalId));
                if (!res)
                {
                    ShowLogin();
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An unhandled exception occurred.");
                MessageBox.Show("Erro interno: " + ex.Message);
                Current.Shutdown();
            }
        }

        protected void InitReportManager()
        {
            // Runs on the thread pool; errors are only logged and never stop startup.
            _ = Task.Run(() =>
            {
                // Initialize the report manager

                try
                {
                    var r = ServiceLocator.GetRequiredService<Reporting.Interfaces.IReportManager>();
                    r.Init();
                }
                catch (Exception exc)
                {
                    _logger.LogError(exc, "InitReportManager");
                }

            });
        }

        /// <summary>
        /// Returns true at once when already connected, without subscribing again; otherwise the
        /// handlers are attached before InitAsync and TryConnectAsync so a Connected event raised
        /// during the first attempt reaches OnConnected.
        /// </summary>
        protected async Task<bool> Connect(string apiHost, int apiPort, Guid? terminalId)
        {
            try
            {
                if (_apiClient.IsConnected) return true;

                _apiClient.Connected += OnConnected;
                _apiClient.Disconnected += OnDisconnected;
                await _apiClient.InitAsync(apiHost, apiPort, terminalId);
                var res = await _apiClient.TryConnectAsync();

                if (!res)
                {
                    // Start reconnection task
                    _apiClient.StartReconnectionTask();
                }
                return res;
            }
            catch (Exception ex)
            {
                // Any exception becomes a message and false, so OnStartup falls back to the login
                // window.
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Handler for the API client's Connected event; its body runs on the UI thread because it
        /// shows message boxes and windows.
        /// </summary>
        private async Task OnConnected()
        {
            try
            {
                // Ensure UI thread
                await _uiThreadHelper.RunOnUIThreadAsync(async () =>
                {
                    _logger.LogInformation("OnConnected");

                    var appVersion = _appHelperService.RuntimeVersion;

                    var serverVersion = await _apiClient.Hub.Release_GetServerVersionAsync();

                    // For example, runtime 1.2.0 against server 1.3.0 takes the update branch,
                    // while an equal or newer client syncs and may show login.
                    if (appVersion < serverVersion)
                    {
                        // After an update restart the client should match the server; still being
                        // older stops the app instead of downloading and restarting again.
                        if(_restarted)
                        {
                            MessageBox.Show("Falha na atualização.");
                            Shutdown();
                            Environment.Exit(0);
                        }
                         
                        if (_appHelperService.IsInstalled)
                        {
                            var helper = new DownloadApplicationUpdateHelper(_releaseService);
                            var localZipPath = await helper.DownloadApplicationUpdateAsync();
                            // A null path means no package could be fetched, and the process
                            // exits.
                            if (localZipPath == null)
                            {
                                MessageBox.Show("Não foi possível obter atualização do servidor.");
                                Environment.Exit(0);
                                return;
                            }
                            var zipPackage = new Velopack.NuGet.ZipPackage(localZipPath);
                            // Reads the package to get the version, file name and checksum
                            // Velopack needs to apply it.
                            var velopackAsset = await VelopackAsset.FromZipPackageGenerateChecksumAsync(zipPackage);
                            if (velopackAsset.Version is null) { MessageBox.Show("Erro: versão nula"); return; }
                            
                            // Update.exe applies a package only from the locator's packages folder; the download lands in the temp folder.
                            File.Copy(localZipPath, Path.Combine(VelopackLocator.Current.PackagesDir!, velopackAsset.FileName), true);
                            // ApplyUpdatesAndRestart applies the asset and restarts the process,
                            // which then runs Main again with the OnRestarted hook.
                            var update = new UpdateManager(Path.GetFullPath(localZipPath));
                            update.ApplyUpdatesAndRestart(velopackAsset, null);
                        }
                        else
                        {
                            // An uninstalled copy cannot self-update; in Development it exits
                            // after the second message, otherwise it keeps running without syncing
                            // or showing login.
                            MessageBox.Show("Versão desatualizada");
                            if (_appHelperService.Environment == RuntimeEnvironment.Development)
                            {
                                MessageBox.Show("Instalação inválida.");
                                Shutdown();
                                Environment.Exit(0);
                                return;
                            }
                        }
                    }
                    else
                    {
                        // Only a client that is not older than the server syncs the local data,
                        // then shows login if no session exists and no login dialog is open.
                        await ServiceLocator.GetRequiredService<DBSyncManager>().SyncAll();
                        if (!_sessionManager.IsLoggedIn() && !IsLoginWindowOpen)
                        {
                            ShowLogin();
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // Any failure in the version check, update or sync logs, shows the message and
                // ends the process.
                _logger.LogError(ex, ex.Message);
                MessageBox.Show(ex.Message);
                Environment.Exit(0);
            }
        }

        private async Task OnDisconnected()
        {
            // Completes immediately; nothing changes on disconnect.
            await Task.CompletedTask;
        }

        /// <summary>
        /// Blocks in a modal login dialog. Cancelling, closing or a null result shuts the app down;
        /// otherwise it starts a session for the chosen user and mode on the configured terminal
        /// and shows a terminal window.
        /// </summary>
        private void ShowLogin()
        {
            var settingsManager = ServiceLocator.GetRequiredService<SettingsManager>();
            var appSettings = settingsManager.LoadSettings();

            // The login offers only the Barn mode and preselects it.
            var vm = new LoginWindowViewModel([ApplicationMode.Barn], ApplicationMode.Barn);
            var loginWin = new LoginWindow(vm);

            IsLoginWindowOpen = true;
            var dialogResult = loginWin.ShowDialog();
            IsLoginWindowOpen = false;

            if (!dialogResult.HasValue || dialogResult == false || loginWin.Result is null)
            {
                Current.Shutdown();
                return;
            }

            // Settings are reloaded, so the terminal id saved by the configuration dialog is used
            // even when ShowLogin runs from MainWindow_Closed.
            var terminalId = Guid.Parse(appSettings.TerminalId);
            _sessionManager.StartSession(loginWin.Result.UserId, terminalId, loginWin.Result.ApplicationMode, true);

            // TerminalWindow is registered as transient, so each login gets a new window, and the
            // Closing and Closed handlers attach to that instance.
            var mainWindow = ServiceLocator.GetRequiredService<TerminalWindow>();
            MainWindow = mainWindow;
            MainWindow.Closing += MainWindow_Closing;
            MainWindow.Closed += MainWindow_Closed;
            MainWindow.Show();
        }

        private void MainWindow_Closing(object? sender, CancelEventArgs e)
        {
            // Closes every other open window when the terminal window starts closing, so none stay
            // open into the next login.
            foreach (Window w in Current.Windows)
            {
                if (w != sender)
                {
                    w.Close();
                }
            }
        }

        private void MainWindow_Closed(object? sender, EventArgs e)
        {
            // The session ends before login reopens, so each terminal window belongs to one
            // session; cancelling that login then shuts the app down.
            _sessionManager.EndSession();
            ShowLogin();
        }

        /// <summary>
        /// Prepares the local database: picks a SqlKata compiler from the EF Core provider name,
        /// gives SqlKataManager a query factory over the DbContext's connection, then applies
        /// pending migrations one at a time. Any failure logs, shows the message and exits with
        /// code 1.
        /// </summary>
        private static void UpgradeApplication()
        {
            var helper = ServiceLocator.GetRequiredService<IAppHelperService>();
            var logger = ServiceLocator.GetRequiredService<Microsoft.Extensions.Logging.ILogger<Application>>()!;
            try
            {



                using var scope = ServiceLocator.CreateScope();
                var db = scope.ServiceProvider.GetRequiredService<Shared.Data.DbContexts.AppDbContext>();
                var migrator = db.GetService<Microsoft.EntityFrameworkCore.Migrations.IMigrator>();
                var dbFacade = db.Database;

                var providerName = dbFacade.ProviderName; // e.g. Microsoft.EntityFrameworkCore.SqlServer
                var connection = dbFacade.GetDbConnection();
                var connStr = dbFacade.GetConnectionString();



                // Takes the last dotted segment, so Microsoft.EntityFrameworkCore.Sqlite gives
                // Sqlite; any other provider, or a null name, reaches the throwing arm and ends
                // the app through the catch.
                var providerType = providerName?.Split('.').Last();

                SqlKata.Compilers.Compiler compiler = providerType switch
                {
                    "SqlServer" => new SqlKata.Compilers.SqlServerCompiler(),
                    "Sqlite" => new SqlKata.Compilers.SqliteCompiler(),
                    _ => throw new NotSupportedException("No SqlKata compiler for " + providerType)
                };

                // 30 is the command timeout in seconds passed to SqlKata's QueryFactory.
                Shared.Data.Managers.SqlKataManager.SetQueryFactory(new SqlKata.Execution.QueryFactory(connection, compiler, 30), dbFacade);

                var migrations = dbFacade.GetPendingMigrations();

                if (migrations.Any())
                {
                    foreach (var m in migrations)
                    {
                        // Migration ids are split on underscores and the first segment dropped, so
                        // X_MigratePackSpecsToPackSpecLevel compares as
                        // MigratePackSpecsToPackSpecLevel; for that migration ShameMigrate runs
                        // before EF applies it.
                        if (string.Join("_", m.Split('_').Skip(1)) == "MigratePackSpecsToPackSpecLevel")
                            new Shared.Data.Shame.ShameMigrate(dbFacade).Migrate();
                        // Migrating to each pending id in turn applies them one by one, so the
                        // extra step above runs after the earlier migrations and before its own.
                        migrator.Migrate(m);
                    }
                }
            }
            catch (Exception e)
            {
                logger.LogError(e, "Erro ao atualizar a Base de Dados");
                MessageBox.Show("Erro ao atualizar a Base de Dados: " + e.Message);
                // Exits with code 1 so the app never runs on a database whose migration failed.
                Environment.Exit(1);
            }

        }
    }
}
