/*
 * Shows the vehicle list, with its view model taken from the service locator after the XAML is
 * built rather than constructed here.
 */
using Shared.Client.Wpf.Common;
using Shared.DI.Infrastructure;

namespace Backoffice.UI.Views;

/// <summary>
/// Interação lógica para VehicleIndexWindow.xaml
/// </summary>
public partial class VehicleIndexWindow : BackofficeWindow
{
    public VehicleIndexWindow()
    {
        InitializeComponent();
        DataContext = ServiceLocator.GetRequiredService<ViewModels.VehicleIndexVM>();
    }
}
