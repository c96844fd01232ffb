/*
 * Outside the designer the constructor resolves the view model from the service locator, and the
 * load and unload handlers start and stop its Telvorix link.
 */
using System.ComponentModel;
using System.Windows.Controls;
using Shared.Client.Wpf.ViewModels;
using Shared.DI.Infrastructure;

namespace Shared.Client.Wpf.Views;

public partial class ProductionRunView : UserControl
{
    public ProductionRunView()
    {
        InitializeComponent();
        // In design mode DataContext stays unset, so both handlers' casts yield null and they do
        // nothing.
        if (DesignerProperties.GetIsInDesignMode(new System.Windows.DependencyObject()))
        {
            return;
        }

        // Resolve ViewModel from DI
        DataContext = ServiceLocator.GetRequiredService<ProductionRunViewModel>();
    }

    // The grader link runs while the screen is shown.
    private void OnLoaded(object sender, System.Windows.RoutedEventArgs e) => (DataContext as ProductionRunViewModel)?.StartTelvorixLink();

    /// <summary>
    /// Unload calls Stop on each removal, so a reloaded control starts the link again.
    /// </summary>
    private void OnUnloaded(object sender, System.Windows.RoutedEventArgs e) => (DataContext as ProductionRunViewModel)?.StopTelvorixLink();
}
