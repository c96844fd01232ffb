/*
 * Boots the WPF terminal client and keeps it cycling between login and the terminal window. Main
 * builds the DI container into ServiceLocator, sets the working directory, configures Serilog file
 * logging, refuses to start when an installed build's version differs from the running one, runs
 * the Velopack startup hooks and then starts the App. OnStartup migrates the local database, asks
 * for API host, port and terminal id if any is missing, and connects to the API. When the client
 * connects, OnConnected compares the app version with the server's and either applies an update or
 * syncs data and shows login. Closing windows does not end the application on its own; it ends
 * through Shutdown or Environment.Exit.
 */
using BarnEntry.Configuration;
using BarnEntry.Managers;
using BarnEntry.WPF.Infrastructure;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Reporting.Interfaces;
using Serilog;
using Serilog.Events;
using Shared.Client.Interfaces;
using Shared.Client.Managers;
using Shared.Client.Models;
using Shared.Client.Services;
using Shared.Client.ViewModels;
using Shared.Client.Wpf.Dialogs;
using Shared.Client.Wpf.Helper;
using Shared.Client.Wpf.Managers;
using Shared.Client.Wpf.ViewModels;
using Shared.Client.Wpf.Windows;
using Shared.Common.Enums;
using Shared.Data.DbContexts;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;

namespace BarnEntry.WPF;

public partial class App : Application
{
    private readonly IAppHelperService _appHelperService;
    private readonly ReleaseService _releaseService;
    private readonly IApiClient _apiClient;
    private readonly ILogger<Application> _logger;
    private readonly SessionManager _sessionManager;

    /// <summary>
    /// Set only while ShowLogin's modal dialog is up, so OnConnected does not open a second login
    /// dialog on top of it.
    /// </summary>
    private bool IsLoginWindowOpen { get; set; }

    /// <summary>
    /// Static because it is set by the WithRestarted callback in Main, before any App instance
    /// exists; OnConnected reads it to tell that a restart after an update still left the app older
    /// than the server.
    /// </summary>
    static bool _restarted;

    [STAThread]
    static void Main(string[] args)
    {
        // ServiceLocator.ServiceProvider must be set before the App constructor runs, since the
        // constructor resolves all its fields from it.
        ServiceCollection collection = new();

        // Configure services
        ServiceConfiguration.ConfigureServices(collection);

        // Build the service provider
        ServiceLocator.ServiceProvider = collection.BuildServiceProvider();

        IAppHelperService appHelperService = ServiceLocator.GetRequiredService<IAppHelperService>();
        // Relative paths, including the local database and settings if they use them, then resolve
        // against the application's base directory whatever the launch folder.
        Directory.SetCurrentDirectory(appHelperService.BaseDirectory);

        // Logs roll daily, 31 files are kept and each is capped at 1024 * 1024 * 1024 bytes (1
        // GiB); Entity Framework Core messages below Warning are dropped.
        Log.Logger = new LoggerConfiguration()
            .MinimumLevel.Information()
            .MinimumLevel.Override("Microsoft.EntityFrameworkCore", LogEventLevel.Warning)
            .WriteTo.File(Path.Join(appHelperService.LogsDirectory, "logfile.txt"), rollingInterval: RollingInterval.Day, retainedFileCountLimit: 31, fileSizeLimitBytes: 1024 * 1024 * 1024, outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}")
            .CreateLogger();

        // This logger writes through the static Serilog logger just configured and is separate
        // from the ILogger<Application> the App resolves from the container.
        var loggerFactory = new LoggerFactory().AddSerilog();
        var logger = loggerFactory.CreateLogger<Application>();

        try
        {
            logger.LogInformation($"IsInstalled: {appHelperService.IsInstalled}");
            logger.LogInformation($"RuntimeVersion: {appHelperService.RuntimeVersion}");
            logger.LogInformation($"InstalledVersion: {appHelperService.InstalledVersion}");

            // Only installed builds are checked; for example runtime 1.4.0 against installed 1.3.0
            // shows the message and exits before the UI starts.
            if (appHelperService.IsInstalled && appHelperService.RuntimeVersion != appHelperService.InstalledVersion)
            {
                MessageBox.Show($"Erro interno, differença de versões ({appHelperService.RuntimeVersion} - {appHelperService.InstalledVersion})");
                return;
            }

            // Automatic apply on startup is off, so updates happen only through the explicit
            // ApplyUpdatesAndRestart in OnConnected; the hooks must be run before the WPF App is
            // created.
            Velopack.VelopackApp.Build()
                .SetAutoApplyOnStartup(false)
                .WithFirstRun((v) => { })
                .WithBeforeUpdateFastCallback((v) =>
                {
                    logger.LogInformation($"WithBeforeUpdateFastCallback: {v}");
                })
                .WithAfterUpdateFastCallback((v) =>
                {
                    logger.LogInformation($"WithAfterUpdateFastCallback: {v}");
                })
                .WithRestarted((v) =>
                {
                    _restarted = true;
                    logger.LogInformation($"WithRestarted: {v}");
                })
                .Run(logger);

            // Run blocks until the application shuts down; anything thrown out of it is logged and
            // shown by the catch below.
            App app = new();
            app.InitializeComponent();
            app.Run();
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Unhandled exception");
            MessageBox.Show("Unhandled exception: " + ex.ToString());
        }
    }

    public App()
    {
        // Both handlers only log; the dispatcher handler leaves Handled unset, so the exception
        // still continues as unhandled.
        AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        DispatcherUnhandledException += App_DispatcherUnhandledException;

        _releaseService = ServiceLocator.GetRequiredService<ReleaseService>();
        _appHelperService = ServiceLocator.GetRequiredService<IAppHelperService>();
        _apiClient = ServiceLocator.GetRequiredService<IApiClient>();
        _logger = ServiceLocator.GetRequiredService<ILogger<Application>>();
        _sessionManager = ServiceLocator.GetRequiredService<SessionManager>();
    }

    private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
    {
        Log.Error(e.Exception, "An unhandled UI exception occurred.");
    }

    private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        // If ExceptionObject is not an Exception, null is passed as the exception and only the
        // message is logged.
        Log.Error(e.ExceptionObject as Exception, "An unhandled exception occurred.");
    }

    protected override void OnExit(ExitEventArgs e)
    {
        // Flushes buffered log events to the file before the process exits.
        Log.CloseAndFlush();
        base.OnExit(e);
    }

    /// <summary>
    /// Because this is async void, failures after the await are only seen by the try below; nothing
    /// awaits this method.
    /// </summary>
    protected override async void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);

        if (DesignerProperties.GetIsInDesignMode(new System.Windows.DependencyObject()))
            return;

        try
        {
            // Set first so that closing the configuration or login dialog, the first windows
            // shown, does not end the application by itself.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
            UpgradeApplication();
            // A plain, never-shown window stands as MainWindow until ShowLogin assigns the
            // terminal window.
            MainWindow = new Window();
            SettingsManager settingsManager = ServiceLocator.GetRequiredService<SettingsManager>();
            AppSettings settings = settingsManager.LoadSettings();
            
            // Any one of a blank host, port 0 or a blank terminal id opens the configuration
            // dialog.
            if (string.IsNullOrWhiteSpace(settings.ApiHost) || settings.ApiPort == 0 || string.IsNullOrWhiteSpace(settings.TerminalId))
            {
                ConfigurationDialog dialog = new(ActivatorUtilities.CreateInstance<ConfigurationViewModel>(ServiceLocator.ServiceProvider, settings));
                // Cancelling the dialog or getting no result shuts the application down without
                // saving.
                if (dialog.ShowDialog() != true)
                {
                    Current.Shutdown();
                    return;
                }
                IClientSettings? result = dialog.Result;
                if (result is null)
                {
                    Current.Shutdown();
                    return;
                }

                // Only these three values are copied back before the settings are saved.
                settings.ApiHost = result.ApiHost;
                settings.ApiPort = result.ApiPort;
                settings.TerminalId = result.TerminalId;
                settingsManager.SaveSettings(settings);
            }    

            // Guid.Parse throws on a malformed terminal id, which the catch reports. On failure
            // login is shown at once while reconnection runs; on success login is left to
            // OnConnected.
            if (await Connect(settings.ApiHost, settings.ApiPort, Guid.Parse(settings.TerminalId)) == false)
                ShowLogin();
        }
        catch (Exception ex)
        {
            //Log the exception
            _logger.LogError(ex, "An unhandled exception occurred.");
            MessageBox.Show("Erro interno: " + ex.Message);
            Current.Shutdown();
        }
    }

    protected void InitReportManager()
    {
        IReportManager reportManager = ServiceLocator.GetRequiredService<IReportManager>();
        reportManager.Warmup();
    }    

    protected async Task<bool> Connect(string apiHost, int apiPort, Guid? terminalId)
    {
        try
        {
            // Returns before subscribing, so a call while already connected adds no second set of
            // handlers.
            if (_apiClient.IsConnected)
                return true;

            _apiClient.Connected += OnConnected;
            _apiClient.Disconnected += OnDisconnected;

            await _apiClient.InitAsync(apiHost, apiPort, terminalId);
            var connected = await _apiClient.TryConnectAsync();

            // A failed first attempt leaves the client retrying; a later success raises Connected
            // and so runs OnConnected.
            if (connected == false)
                _apiClient.StartReconnectionTask();

            return connected;
        }
        catch (Exception ex)
        {
            // Errors are shown and reported as not connected, which makes OnStartup show login.
            MessageBox.Show(ex.Message);
            return false;
        }
    }

    private async Task OnConnected()
    {
        try
        {
            // The whole handler runs on the UI thread because it shows message boxes and windows
            // and touches App state.
            await UIThreadHelper.RunOnUIThreadAsync(async () =>
            {
                _logger.LogInformation("OnConnected");

                var appVersion = _appHelperService.RuntimeVersion;
                var serverVersion = await _apiClient.Hub.Release_GetServerVersionAsync();

                // For example runtime 1.2.0 against server 1.3.0 takes the update path; an equal
                // or newer app goes straight to sync and login.
                if (appVersion < serverVersion)
                {
                    // After a Velopack restart the app should already match the server; still
                    // being older means the update did not take, so the process exits instead of
                    // updating again.
                    if (_restarted)
                    {
                        MessageBox.Show("Falha na atualização.");
                        Shutdown();
                        Environment.Exit(0);
                    }

                    if (_appHelperService.IsInstalled)
                    {
                        // A null file means the server gave no update package; the installed app
                        // cannot run outdated, so it exits.
                        var file = await new DownloadApplicationUpdateHelper(_releaseService).DownloadApplicationUpdateAsync();
                        if (file == null)
                        {
                            MessageBox.Show("Não foi possível obter atualização do servidor.");
                            Environment.Exit(0);
                            return;
                        }

                        // The package metadata, including the version to apply, is read from the
                        // downloaded zip.
                        Velopack.VelopackAsset velopackAsset = Velopack.VelopackAsset.FromZipPackage(new Velopack.NuGet.ZipPackage(file));
                        
                        if (velopackAsset.Version == null)
                        {
                            MessageBox.Show("Erro: versão nula");
                            return;
                        }

                        // The update manager uses the downloaded file's full path as its source,
                        // applies the asset and restarts the process.
                        Velopack.UpdateManager updateManager = new(Path.GetFullPath(file));
                        updateManager.ApplyUpdatesAndRestart(velopackAsset);
                    }
                    else
                    {
                        MessageBox.Show("Versão desatualizada");
                        // An outdated build that is not installed exits in Production; in other
                        // environments it carries on to sync and login.
                        if (_appHelperService.Environment == RuntimeEnvironment.Production)
                        {
                            MessageBox.Show("Instalação inválida.");
                            Shutdown();
                            Environment.Exit(0);
                            return;
                        }

                        await ServiceLocator.GetRequiredService<DBSyncManager>().SyncAll();

                        // Login opens only when there is no session and no login dialog already
                        // showing.
                        if (_sessionManager.IsLoggedIn() == false && IsLoginWindowOpen == false)
                            ShowLogin();
                    }
                }
                else
                {
                    await ServiceLocator.GetRequiredService<DBSyncManager>().SyncAll();

                    if (_sessionManager.IsLoggedIn() == false && IsLoginWindowOpen == false)
                        ShowLogin();
                }
            });
        }
        catch (Exception ex)
        {
            // Any failure in the version check, update or sync ends the process after reporting
            // it.
            _logger.LogError(ex, ex.Message);
            MessageBox.Show(ex.Message);
            Environment.Exit(0);
        }
    }

    private async Task OnDisconnected()
    {
        await Task.CompletedTask;
    }

    private void ShowLogin()
    {
        // Settings are reloaded here to read the terminal id saved during startup.
        AppSettings settings = ServiceLocator.GetRequiredService<SettingsManager>().LoadSettings();
        // The login dialog offers only Terminal mode.
        LoginWindowViewModel loginWindowViewModel = new([ApplicationMode.Terminal], ApplicationMode.Terminal);
        LoginWindow loginWindow = new(loginWindowViewModel);

        IsLoginWindowOpen = true;
        var result = loginWindow.ShowDialog();
        IsLoginWindowOpen = false;

        // Cancelling or closing the dialog without a result shuts the application down, which ends
        // the login/terminal loop.
        if (result == null || result == false || loginWindow.Result == null)
        {
            Current.Shutdown();
            return;
        }

        Guid terminalId = Guid.Parse(settings.TerminalId);
        _sessionManager.StartSession(loginWindow.Result.UserId, terminalId, loginWindow.Result.ApplicationMode, true);
        // The terminal window is registered as transient, so each login gets a new window and
        // these handlers are attached to that instance only.
        TerminalWindow terminalWindow = ServiceLocator.GetRequiredService<TerminalWindow>();
        MainWindow = terminalWindow;
        MainWindow.Closing += MainWindow_Closing;
        MainWindow.Closed += MainWindow_Closed;
        MainWindow.Show();
    }

    private void MainWindow_Closing(object? sender, System.ComponentModel.CancelEventArgs e)
    {
        // Closing the terminal window closes every other open window, so no dialog outlives it.
        foreach (Window window in Current.Windows)
        {
            if (window != sender)
                window.Close();
        }
    }

    private void MainWindow_Closed(object? sender, EventArgs e)
    {
        // Ends the session and returns to login; a new login opens a fresh terminal window.
        _sessionManager.EndSession();
        ShowLogin();
    }

    /// <summary>
    /// Applies pending EF Core migrations in a fresh scope so the DbContext is disposed afterwards;
    /// any failure is reported and exits with code 1.
    /// </summary>
    private static void UpgradeApplication()
    {
        IAppHelperService appHelperService = ServiceLocator.GetRequiredService<IAppHelperService>();

        ILogger<Application> logger = ServiceLocator.GetRequiredService<ILogger<Application>>();
        try
        {
            using (var serviceScope = ServiceLocator.CreateScope())
                serviceScope.ServiceProvider.GetRequiredService<AppDbContext>().Database.Migrate();
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Erro ao atualizar a Base de Dados");
            MessageBox.Show("Erro ao atualizar a Base de Dados: " + ex.Message);
            Environment.Exit(1);
        }
    }
}
