/*
 * Shows the user list, with its view model taken from the service locator after the XAML is built
 * rather than constructed here.
 */
using Shared.Client.Wpf.Common;
using Shared.DI.Infrastructure;

namespace Backoffice.UI.Views;

/// <summary>
/// Interação lógica para UserIndexWindow.xaml
/// </summary>
public partial class UserIndexWindow : BackofficeWindow
{
    
    public UserIndexWindow()
    {
        InitializeComponent();
        DataContext = ServiceLocator.GetRequiredService<ViewModels.UserIndexVM>();

    }
}
