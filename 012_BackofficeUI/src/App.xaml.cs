/*
 * Main builds the service provider and stores it in ServiceLocator before any App exists, because
 * the constructor and every later lookup read from there. The static _restarted flag, set by
 * Velopack's callback in Main, carries over to OnConnected so a start after an update that is
 * still behind the server ends instead of updating again. OnExplicitShutdown keeps the process
 * alive while the login and work windows replace each other, so ending needs Current.Shutdown or
 * Environment.Exit. The API client's Connected and Disconnected events drive the connection-lost
 * dialog and the login.
 */
using Backoffice.Infrastructure;
using Backoffice.Services;
using Backoffice.UI.Views;
using Backoffice.UI.Views.Dialogs;
using BarnEntry.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Serilog;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Managers;
using Shared.Client.Services;
using Shared.Client.ViewModels;
using Shared.Client.Wpf.Dialogs;
using Shared.Client.Wpf.Helper;
using Shared.Client.Wpf.Windows;
using Shared.Common.Enums;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Threading;

namespace Backoffice;

/// <summary>
/// The Backoffice program: Main builds the services, the log and Velopack's start; OnStartup reads
/// the settings (asking for them on first run), connects to the API server and shows the login;
/// the login opens MainWindow (Backoffice mode) or TerminalWindow (touch mode), and closing that
/// window ends the session and shows the login again.
/// </summary>
public partial class App : Application
{
    private readonly IAppHelperService _appHelperService;
    private readonly ApiReleaseService _releaseService;
    private readonly IApiClient _apiClient;
    private readonly Microsoft.Extensions.Logging.ILogger<Application> _logger;
    private readonly SessionManager _sessionManager;
    private readonly IUIThreadHelper _uiThreadHelper;
    /// <summary>
    /// Non-null while the connection-lost dialog is showing; its Closed handler resets it, which
    /// lets ShowConnectionLost open another later.
    /// </summary>
    private ConnectionLostDialog? _connectionLostDialog;
    /// <summary>
    /// Set only around the modal login, so OnConnected, which can fire while the login is up, does
    /// not open a second one.
    /// </summary>
    private bool IsLoginWindowOpen { get; set; }

    /// <summary>
    /// Static because Main sets it through Velopack's callback before any App instance exists; true
    /// after an update restart.
    /// </summary>
    private static bool _restarted;

    [STAThread]
    private static void Main(string[] args)
    {
        var services = new ServiceCollection();
        ServiceConfiguration.ConfigureServices(services);
        // The provider must be stored before the helper lookup below and before the App
        // constructor, which both read from it.
        ServiceLocator.ServiceProvider = services.BuildServiceProvider();

        var helper = ServiceLocator.GetRequiredService<IAppHelperService>();
        // Relative paths then resolve against the program folder, not the folder it was launched
        // from.
        Directory.SetCurrentDirectory(helper.BaseDirectory);

        // One log file per day, the last 31 kept, each capped at 1 GiB (1024 * 1024 * 1024 bytes).
        Log.Logger = new LoggerConfiguration()
            .MinimumLevel.Information()
            .WriteTo.File(Path.Join(helper.LogsDirectory, "logfile.txt"), rollingInterval: RollingInterval.Day, retainedFileCountLimit: 31, fileSizeLimitBytes: 1024 * 1024 * 1024, outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}")
            .CreateLogger();

        // An ILogger over the static Serilog logger, usable in Main before App resolves its own.
        var logger = new LoggerFactory().AddSerilog().CreateLogger<Application>();

        try
        {
            logger.LogInformation($"IsInstalled: {helper.IsInstalled}");
            logger.LogInformation($"RuntimeVersion: {helper.RuntimeVersion}");
            logger.LogInformation($"InstalledVersion: {helper.InstalledVersion}");

            // An installed copy must run the version Velopack reports as installed; RuntimeVersion
            // 1.2.0 against InstalledVersion 1.3.0 stops here before any window opens.
            if (helper.IsInstalled && helper.RuntimeVersion != helper.InstalledVersion)
            {
                MessageBox.Show($"Erro interno, differença de versões ({helper.RuntimeVersion} - {helper.InstalledVersion})");
                return;
            }

            // The callback sets _restarted, which OnConnected reads to tell a post-update start
            // from a normal one.
            ServiceLocator.GetRequiredService<VelopackService>().Run(logger, () => _restarted = true);

            var app = new App();
            app.InitializeComponent();
            app.Run();
        }
        catch (Exception e)
        {
            logger.LogError(e, "Unhandled exception");
            MessageBox.Show("Unhandled exception: " + e);
        }
    }

    public App()
    {
        // Both handlers only log; the dispatcher one leaves Handled false, so WPF still treats the
        // exception as unhandled.
        AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        DispatcherUnhandledException += App_DispatcherUnhandledException;

        _releaseService = ServiceLocator.GetRequiredService<ApiReleaseService>();
        _appHelperService = ServiceLocator.GetRequiredService<IAppHelperService>();
        _apiClient = ServiceLocator.GetRequiredService<IApiClient>();
        _logger = ServiceLocator.GetRequiredService<Microsoft.Extensions.Logging.ILogger<Application>>();
        _sessionManager = ServiceLocator.GetRequiredService<SessionManager>();
        _uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();
    }

    private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
    {
        Log.Error(e.Exception, "An unhandled UI exception occurred.");
    }

    private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        Log.Error(e.ExceptionObject as Exception, "An unhandled exception occurred.");
    }

    protected override void OnExit(ExitEventArgs e)
    {
        // Flushes pending Serilog writes to the log file before the process ends.
        Log.CloseAndFlush();
        base.OnExit(e);
    }

    /// <summary>
    /// Being async void, it has no caller to receive errors, so the try below is the only place
    /// they are caught.
    /// </summary>
    protected override async void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);
        if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            return;

        try
        {
            // Closing the last window must not end the program, since the login and work windows
            // replace each other.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
            // A placeholder, so that no dialog shown before login becomes the main window.
            MainWindow = new Window();

            var settingsManager = ServiceLocator.GetRequiredService<SettingsManager>();
            var appSettings = settingsManager.LoadSettings();

            // Settings count as incomplete if host or terminal id is blank or the port is 0; the
            // configuration dialog must then supply them before connecting.
            if (string.IsNullOrWhiteSpace(appSettings.ApiHost) || appSettings.ApiPort == 0 || string.IsNullOrWhiteSpace(appSettings.TerminalId))
            {
                var setup = ActivatorUtilities.CreateInstance<ConfigurationViewModel>(ServiceLocator.ServiceProvider, appSettings);
                var dialog = new ConfigurationDialog(setup);
                // Cancelling, or confirming without a result, ends the program.
                if (!dialog.ShowDialog().GetValueOrDefault() || dialog.Result is null)
                {
                    Current.Shutdown();
                    return;
                }
                appSettings.ApiHost = dialog.Result.ApiHost;
                appSettings.ApiPort = dialog.Result.ApiPort;
                appSettings.TerminalId = dialog.Result.TerminalId;
                settingsManager.SaveSettings(appSettings);
            }

            // Without the server there is no login: the reconnection task keeps trying and
            // OnConnected shows the login once it succeeds.
            if (!await Connect(appSettings.ApiHost, appSettings.ApiPort, Guid.Parse(appSettings.TerminalId)))
                ShowConnectionLost();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An unhandled exception occurred.");
            MessageBox.Show("Erro interno: " + ex.Message);
            Current.Shutdown();
        }
    }

    /// <summary>
    /// Returns true if already connected or the first attempt succeeds, else starts background
    /// reconnection and returns false. The handlers are attached before InitAsync and the first
    /// attempt, so the first successful connect already reaches OnConnected.
    /// </summary>
    private async Task<bool> Connect(string apiHost, int apiPort, Guid? terminalId)
    {
        try
        {
            if (_apiClient.IsConnected) return true;

            _apiClient.Connected += OnConnected;
            _apiClient.Disconnected += OnDisconnected;
            await _apiClient.InitAsync(apiHost, apiPort, terminalId);
            var res = await _apiClient.TryConnectAsync();

            if (!res)
                _apiClient.StartReconnectionTask();
            return res;
        }
        catch (Exception ex)
        {
            // Any failure shows its message and counts as not connected, so OnStartup then shows
            // the connection-lost dialog.
            MessageBox.Show(ex.Message);
            return false;
        }
    }

    private async Task OnConnected()
    {
        try
        {
            // Closing the dialog and opening the login are window work and must run on the UI
            // thread.
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                _logger.LogInformation("OnConnected");
                _connectionLostDialog?.Close();

                var appVersion = _appHelperService.RuntimeVersion;
                var serverVersion = await _apiClient.Hub.Release_GetServerVersionAsync();

                // An older client never reaches the login: 1.2.0 against server 1.3.0 goes to
                // update, while 1.3.0 against 1.3.0 falls through to the login branch.
                if (appVersion < serverVersion)
                {
                    // Still older than the server after an update restart means the update did not
                    // take; stop rather than download again.
                    if (_restarted)
                    {
                        MessageBox.Show("Falha na atualização.");
                        Shutdown();
                        // Environment.Exit ends the process here, so nothing after it runs.
                        Environment.Exit(0);
                    }

                    if (_appHelperService.IsInstalled)
                    {
                        var helper = new DownloadApplicationUpdateHelper(_releaseService);
                        // The package comes through the API server's release service; null means
                        // none was obtained.
                        var localZipPath = await helper.DownloadApplicationUpdateAsync();
                        if (localZipPath == null)
                        {
                            MessageBox.Show("Não foi possível obter atualização do servidor.");
                            Environment.Exit(0);
                            return;
                        }
                        // On success Velopack restarts into the new version; false is only
                        // reported with a message.
                        if (!ServiceLocator.GetRequiredService<VelopackService>().ApplyUpdatesAndRestart(localZipPath))
                            MessageBox.Show("Erro: versão nula");
                    }
                    else
                    {
                        // Environment is Development exactly when the copy is not installed (see
                        // AppHelperService), so in this branch the check below always holds and
                        // the program exits.
                        MessageBox.Show("Versão desatualizada");
                        if (_appHelperService.Environment == RuntimeEnvironment.Development)
                        {
                            MessageBox.Show("Instalação inválida.");
                            Shutdown();
                            Environment.Exit(0);
                        }
                    }
                }
                else if (!_sessionManager.IsLoggedIn() && !IsLoginWindowOpen)
                {
                    ShowLogin();
                }
            });
        }
        catch (Exception ex)
        {
            // Any failure in the version check or update path ends the program after showing the
            // error.
            _logger.LogError(ex, ex.Message);
            MessageBox.Show(ex.Message);
            Environment.Exit(0);
        }
    }

    private async Task OnDisconnected()
    {
        // The dialog must be created on the UI thread, whatever thread the event arrives on.
        await _uiThreadHelper.RunOnUIThreadAsync(ShowConnectionLost);
    }

    /// <summary>
    /// One ConnectionLostDialog at a time, until OnConnected closes it or its Sair button ends the
    /// program.
    /// </summary>
    private void ShowConnectionLost()
    {
        // A second disconnect while the dialog is up is ignored.
        if (_connectionLostDialog is not null)
            return;

        _connectionLostDialog = ServiceLocator.GetRequiredService<ConnectionLostDialog>();
        // Clearing the field on Closed, whether OnConnected or the user closed it, lets the next
        // disconnect show a fresh dialog.
        _connectionLostDialog.Closed += (_, _) => _connectionLostDialog = null;
        _connectionLostDialog.Show();
    }

    private void ShowLogin()
    {
        // Settings are reloaded, so the terminal id saved during first-run setup is used.
        var appSettings = ServiceLocator.GetRequiredService<SettingsManager>().LoadSettings();

        // Both modes are offered: Backoffice (user name and password) and touch (PIN).
        var loginWin = ServiceLocator.GetRequiredService<LoginWindow>();

        // ShowDialog blocks until the login ends, and the flag covers that whole span.
        IsLoginWindowOpen = true;
        var dialogResult = loginWin.ShowDialog();
        IsLoginWindowOpen = false;

        // Cancelling the login ends the program, since with OnExplicitShutdown nothing else would.
        if (dialogResult != true || loginWin.Result is null)
        {
            Current.Shutdown();
            return;
        }

        var mode = loginWin.Result.ApplicationMode;
        // Starting the session here makes IsLoggedIn true before OnConnected can run again, so no
        // second login opens.
        _sessionManager.StartSession(loginWin.Result.UserId, Guid.Parse(appSettings.TerminalId), mode, false);

        // TouchPad opens TerminalWindow; any other mode opens MainWindow.
        MainWindow = mode == ApplicationMode.TouchPad
            ? ServiceLocator.GetRequiredService<TerminalWindow>()
            : ServiceLocator.GetRequiredService<MainWindow>();
        // Closing tidies the other windows first, then Closed ends the session and reopens the
        // login, giving a loop of login, work window, login.
        MainWindow.Closing += MainWindow_Closing;
        MainWindow.Closed += MainWindow_Closed;
        MainWindow.Show();
    }

    private void MainWindow_Closing(object? sender, CancelEventArgs e)
    {
        // Closes every other open window except the connection-lost dialog, which must stay up
        // while the server is down.
        foreach (Window w in Current.Windows)
        {
            if (w != sender && w != _connectionLostDialog)
                w.Close();
        }
    }

    private void MainWindow_Closed(object? sender, EventArgs e)
    {
        // Ending the session before ShowLogin makes IsLoggedIn false again, matching the state
        // OnConnected checks.
        _sessionManager.EndSession();
        ShowLogin();
    }
}
