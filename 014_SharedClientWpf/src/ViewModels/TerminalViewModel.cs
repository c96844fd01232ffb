/*
 * Runs the main terminal window: it loads this session's terminal, builds the ordered list of
 * active screens from the terminal's template, and swaps the shown view when the selected screen
 * changes. The constructor pulls its services from the service locator, wires the connection
 * status to the API client, and registers a template-change handler that rebuilds the screens. The
 * terminal must be loaded before the screens, because the screen refresh reads its template id.
 * Views are built once per screen code and cached, so going back to a screen reuses its instance.
 * A failed startup shows a message and raises RequestClose.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Telvorix.Models;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Managers;
using Shared.Client.Wpf.Dialogs;
using Shared.Client.Wpf.Views;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Services;

namespace Shared.Client.Wpf.ViewModels;

public partial class TerminalViewModel : ObservableObject
{
    private readonly IEntityEventStore _entityEventStore;
    private readonly ILogger<TerminalViewModel> _logger;
    private readonly IMessageDialogManager _messageDialogManager;
    /// <summary>
    /// Null until RefreshTerminal finishes; RefreshTerminalScreens and ShowSettings dereference it
    /// without a check, so they rely on it being loaded.
    /// </summary>
    private Terminal? _terminal;
    private readonly ITerminalService _terminalService;
    private readonly ITerminalScreenService _terminalScreenService;
    private readonly ITerminalTemplateService _terminalTemplateService;
    private readonly SessionManager _sessionManager;
    private readonly IUIThreadHelper _uiThreadHelper;
    private readonly IApiClient _apiClient;

    [ObservableProperty]
    private TerminalScreen? selectedTerminalScreen;


    [ObservableProperty]
    private UserControl currentView = null!;

    [ObservableProperty]
    private bool hasOfflineSupport;

    /// <summary>
    /// Built views keyed by screen code; entries are only added, so a view keeps its instance and
    /// state across refreshes and reselection.
    /// </summary>
    private readonly Dictionary<string, UserControl> _terminalScreenViews = [];

    [ObservableProperty]
    private ObservableCollection<TerminalScreen> terminalScreens = [];

    [ObservableProperty]
    private Visibility connectionStatusBarVisibility = Visibility.Hidden;

    [ObservableProperty]
    public string connectionStatusLabel = "Sem ligação";

    [ObservableProperty]
    public string connectionStatusColor = "#99FF0000";

    /// <summary>
    /// Raised by Quit and by a failed InitializeAsync; the constructor also subscribes to it to
    /// switch off the template handler.
    /// </summary>
    public event EventHandler? RequestClose;

    public TerminalViewModel()
    {
        _apiClient = ServiceLocator.GetRequiredService<IApiClient>();

        _entityEventStore = ServiceLocator.GetRequiredService<IEntityEventStore>();
        _logger = ServiceLocator.GetRequiredService<ILogger<TerminalViewModel>>();
        _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
        _terminalService = ServiceLocator.GetRequiredService<ITerminalService>();
        _terminalScreenService = ServiceLocator.GetRequiredService<ITerminalScreenService>();
        _terminalTemplateService = ServiceLocator.GetRequiredService<ITerminalTemplateService>();
        _sessionManager = ServiceLocator.GetRequiredService<SessionManager>();
        _uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();

        _apiClient.Connected += async () =>
        {
            await RefreshConnectionStatus(true);
        };
        _apiClient.Disconnected += async () =>
        {
            await RefreshConnectionStatus(false);
        };

        // Sets the status for the state at construction, since the handlers above only follow
        // later changes; the method finishes synchronously, so the label is set before the
        // constructor continues.
        RefreshConnectionStatus(_apiClient.IsConnected);

        if (_sessionManager.HasOfflineSupport)
        {
            ConnectionStatusBarVisibility = Visibility.Visible;
        }

        // Rebuilds the screen list only when the changed template is the one this terminal uses;
        // changes to other templates are ignored. The handler holds the view model only weakly and
        // does nothing once it has asked to close.
        var weakSelf = new WeakReference<TerminalViewModel>(this);
        var closed = false;
        // The closed flag is shared by both lambdas, so raising RequestClose disables the template
        // handler even while the view model is still alive.
        RequestClose += (_, _) => closed = true;
        _entityEventStore.RegisterHandler<EntityChangedEvent<TerminalTemplate>>(async (evt) =>
        {
            if (closed || !weakSelf.TryGetTarget(out var self) || self._terminal?.TerminalTemplateId == null || self._terminal.TerminalTemplateId != evt.Entity.Id)
            {
                return;
            }

            await self.RefreshTerminalScreens();
        });

        // Not awaited: the constructor returns before the terminal and screens load, and
        // InitializeAsync handles its own errors.
        InitializeAsync();
    }

    /// <summary>
    /// Only sets label and color; awaiting a completed task makes the method finish synchronously.
    /// </summary>
    private async Task RefreshConnectionStatus(bool isConnected)
    {
        if (isConnected)
        {
            ConnectionStatusLabel = "Ligado ao servidor";
            ConnectionStatusColor = "#9900FF00";
        }
        else
        {
            ConnectionStatusLabel = "Sem ligação";
            ConnectionStatusColor = "#99FF0000";
        }

        await Task.CompletedTask;
    }

    private async Task InitializeAsync()
    {
        try
        {
            // Must finish first, because RefreshTerminalScreens reads
            // _terminal.TerminalTemplateId.
            await RefreshTerminal();

            await Task.WhenAll(
                RefreshTerminalScreens()
                );
        }
        catch (Exception ex)
        {
            // RefreshTerminalScreens catches its own errors, so failures here come mainly from
            // RefreshTerminal, such as the session having no terminal id.
            _messageDialogManager.Show(ex.Message, "Error - TerminalViewModel.InitializeAsync");
            RequestClose?.Invoke(this, EventArgs.Empty);
        }
    }

    private async Task RefreshTerminal()
    {
        await _uiThreadHelper.RunOnUIThreadAsync(async () =>
        {
            // TerminalId!.Value throws when the session has no terminal id, which InitializeAsync
            // turns into a message and a close request.
            _terminal = await _terminalService.FindByIdAsync(_sessionManager.TerminalId!.Value);
        });
    }

    private async Task RefreshTerminalScreens()
    {
        try
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                // Kept by code rather than by instance, so the same screen can be selected again
                // after the list is rebuilt.
                var selectedTerminalScreenCode = SelectedTerminalScreen?.Code;

                // Cleared before the template checks, so a terminal with no template, or a
                // template with no screens, ends with an empty list.
                TerminalScreens.Clear();

                // Builds the include path "TerminalTemplateScreens.TerminalScreen" so the template
                // loads together with its screens.
                string[] includes = [String.Join(".", nameof(TerminalTemplate.TerminalTemplateScreens), nameof(TerminalTemplateScreen.TerminalScreen))];

                if (_terminal!.TerminalTemplateId == null)
                {
                    return;
                }

                var terminalTemplate = await _terminalTemplateService.FindByIdAsync((Guid)_terminal!.TerminalTemplateId!, includes);

                if (terminalTemplate is null || terminalTemplate.TerminalTemplateScreens is null || terminalTemplate.TerminalTemplateScreens.Count == 0)
                {
                    return;
                }

                // Drops links without a screen, orders by SortOrder, then removes inactive
                // screens; for example, sort orders 2 (active), 1 (inactive), 3 (active) give
                // screens 2 then 3.
                foreach (var screen in terminalTemplate.TerminalTemplateScreens
                                    .Where(ts => ts.TerminalScreen != null)
                                    .OrderBy(ts => ts.SortOrder)
                                    .Select(ts => ts.TerminalScreen!)
                                    .Where(ts => ts.IsActive)
                                    .ToList())
                {
                    TerminalScreens.Add(screen!);

                    // A view is built only the first time a code is seen; GetView returns null for
                    // an unknown code, which throws here, stops the loop with the list partly
                    // filled, and is caught below.
                    if (!_terminalScreenViews.ContainsKey(screen.Code))
                    {
                        var screenView = GetView(screen.Code) ?? throw new Exception($"Não foi possivel construir ecra: {screen.Name}");
                        _terminalScreenViews.Add(screen.Code, screenView);
                    }
                }

                // Clearing first makes the later assignment a real change when a screen is found,
                // so the change handler runs and CurrentView is refreshed.
                SelectedTerminalScreen = null;

                if (selectedTerminalScreenCode != null)
                {
                    SelectedTerminalScreen = TerminalScreens.FirstOrDefault(ts => ts.Code == selectedTerminalScreenCode);
                }

                // Falls back to the first screen when the earlier code is gone or nothing was
                // selected; stays null if the list is empty.
                if (SelectedTerminalScreen == null)
                {
                    SelectedTerminalScreen = TerminalScreens.FirstOrDefault();
                }
            });
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, ex.Message);
            _messageDialogManager.Show(ex.Message, "");
        }
    }

    /// <summary>
    /// Maps a screen code to a new view instance; unknown codes give null.
    /// </summary>
    private UserControl? GetView(string code)
    {
        return code switch
        {
            "eggEntry" => new StockEntryView(),
            "eggTransport" => new EggTransportView(),
            "transportReceipt" => new TransportReceiptView(),
            "supplierReceipt" => new SupplierReceiptView(),
            "eggsReceipt" => new EggReceiptView(),
            "internalMovement" => new InternalMovementView(),
            "shipping" => new ShippingView(),
            "production" => new ProductionRunView(),
            "packingMaterialTransport" => new PackingMaterialTransportView(),
            _ => null
        };
    }

    /// <summary>
    /// Generated hook that runs after SelectedTerminalScreen changes; it shows the cached view for
    /// the new code, or clears CurrentView when there is no screen or no cached view.
    /// </summary>
    partial void OnSelectedTerminalScreenChanged(TerminalScreen? oldValue, TerminalScreen? newValue)
    {
        var _ = CurrentView;

        try
        {
            if (newValue is null)
            {
                CurrentView = null!;
                return;
            }

            var selectedView = _terminalScreenViews.GetValueOrDefault(newValue.Code);

            if (selectedView is null)
            {
                CurrentView = null!;
                return;
            }

            CurrentView = selectedView!;
        }
        catch (Exception ex)
        {
            _messageDialogManager.Show(ex.Message, "Error - TerminalViewModel.OnSelectedTerminalScreenChanged");
        }
    }

    [RelayCommand]
    private async Task ShowSettings()
    {
        // Assumes the terminal and its Id are loaded; ShowDialog blocks until the settings dialog
        // closes.
        var dialog = new TerminalConfigurationDialog(new TerminalConfigurationViewModel(_terminal!.Id!.Value))
        {
        };
        dialog.ShowDialog();

        await Task.CompletedTask;
    }

    [RelayCommand]
    private async Task Quit()
    {
        // Raising this also sets the closed flag, so template changes are ignored from then on.
        RequestClose?.Invoke(this, EventArgs.Empty);

        await Task.CompletedTask;
    }
}
