using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.DI.Infrastructure;

namespace Backoffice.UI.Views;

/// <summary>
/// The locations as a tree (a location and the ones under it), opened from the menu; the view
/// model comes from the service locator, as the other index windows take theirs.
/// </summary>
public partial class LocationIndexWindow : BackofficeWindow
{
    public LocationIndexWindow()
    {
        InitializeComponent();
        DataContext = ServiceLocator.GetRequiredService<LocationIndexVM>();
    }
}
