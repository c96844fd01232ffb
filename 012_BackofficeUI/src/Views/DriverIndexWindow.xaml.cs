/*
 * Index window that loads its XAML and then binds to a DriverIndexVM taken from the service
 * locator.
 */
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.DI.Infrastructure;

namespace Backoffice.UI.Views;

///
/// Interaction logic for DriverIndexWindow.xaml
///
public partial class DriverIndexWindow : BackofficeWindow
{
    public DriverIndexWindow()
    {
        InitializeComponent();
        DataContext = ServiceLocator.GetRequiredService<DriverIndexVM>();
    }
}
