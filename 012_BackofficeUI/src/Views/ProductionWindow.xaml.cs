/*
 * Production window. Its view model is resolved from the service locator and bound as the
 * DataContext when the window is built.
 */
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.DI.Infrastructure;
using System.Windows;

namespace Backoffice.UI.Views
{
    public partial class ProductionWindow : BackofficeWindow
    {
        
        public ProductionWindow()
        {
            InitializeComponent();
            var vm = ServiceLocator.GetRequiredService<ProductionVM>();
            DataContext = vm;
        }
        
    }
}
