/*
 * Index window for products. The view model is resolved from the service locator, given a
 * reference to this window, and then bound as the DataContext.
 */
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.DI.Infrastructure;

namespace Backoffice.UI.Views
{
    public partial class ProductIndexWindow : BackofficeWindow
    {
        public ProductIndexWindow()
        {
            InitializeComponent();
            var vm = ServiceLocator.GetRequiredService<ProductIndexVM>();
            vm.Window = this;
            DataContext = vm;
        }
    }
}
