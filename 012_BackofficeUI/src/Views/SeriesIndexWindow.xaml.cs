/*
 * Shows the series list, with SeriesIndexVM resolved from the service locator once the XAML is
 * loaded.
 */
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.DI.Infrastructure;

namespace Backoffice.UI.Views;

public partial class SeriesIndexWindow : BackofficeWindow
{
    public SeriesIndexWindow()
    {
        InitializeComponent();

        var viewModel = ServiceLocator.GetRequiredService<SeriesIndexVM>();

        DataContext = viewModel;
    }
}
