/*
 * Code-behind for a production user control that takes its view model from the service locator and
 * sets it as the data context.
 */
using Shared.Client.Wpf.ViewModels;
using Shared.DI.Infrastructure;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Shared.Client.Wpf.Views
{
    public partial class ProductionView : UserControl
    {
        public ProductionView()
        {
            InitializeComponent();
            // In design mode it returns before the service lookup, leaving the control without a
            // data context.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject())) return;

            var viewModel = ServiceLocator.GetRequiredService<ProductionViewModel>();
            DataContext = viewModel;
        }

        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
