/*
 * Shows the terminal list, with TerminalIndexVM resolved from the service locator after the XAML
 * loads.
 */
using Shared.Client.Wpf.Common;
using Shared.DI.Infrastructure;
using Backoffice.UI.ViewModels;

namespace Backoffice.UI.Views;

public partial class TerminalIndexWindow : BackofficeWindow
{
    public TerminalIndexWindow()
    {
        InitializeComponent();

        var viewModel = ServiceLocator.GetRequiredService<TerminalIndexVM>();

        DataContext = viewModel;
    }
}
