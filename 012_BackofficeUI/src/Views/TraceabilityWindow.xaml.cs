/*
 * Shows the traceability screen, with TraceabilityVM resolved from the service locator after the
 * XAML loads.
 */
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.DI.Infrastructure;

namespace Backoffice.UI.Views;
public partial class TraceabilityWindow : BackofficeWindow
{
    public TraceabilityWindow()
    {
        InitializeComponent();

        var viewModel = ServiceLocator.GetRequiredService<TraceabilityVM>();

        DataContext = viewModel;
    }
}
