/*
 * Index window that loads its XAML and then binds to an EggGraderIndexVM taken from the service
 * locator.
 */
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.DI.Infrastructure;

namespace Backoffice.UI.Views;

///
/// Interaction logic for EggGraderIndexWindow.xaml
///
public partial class EggGraderIndexWindow : BackofficeWindow
{
    public EggGraderIndexWindow()
    {
        InitializeComponent();
        DataContext = ServiceLocator.GetRequiredService<EggGraderIndexVM>();
    }
}
