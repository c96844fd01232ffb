using Backoffice.UI.ViewModels;
using Microsoft.Extensions.Logging;
using Shared.Client.Wpf.Common;

namespace Backoffice.UI.Views;

/// <summary>
/// The Backoffice mode's main window: a menu over MainWindowVM's commands. The view model is
/// initialised once the window is loaded, after login; its exit command closes the window.
/// </summary>
public partial class MainWindow : BackofficeWindow
{
    private readonly MainWindowVM _viewModel;
    private readonly ILogger<MainWindow> _logger;

    public MainWindow(MainWindowVM viewModel, ILogger<MainWindow> logger)
    {
        InitializeComponent();
        _viewModel = viewModel;
        _logger = logger;
        DataContext = viewModel;
        viewModel.RequestClose += Close;
        Loaded += MainWindow_Loaded;
    }

    private async void MainWindow_Loaded(object sender, System.Windows.RoutedEventArgs e)
    {
        try
        {
            await _viewModel.InitializeAsync();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "MainWindowVM.InitializeAsync");
        }
    }
}
