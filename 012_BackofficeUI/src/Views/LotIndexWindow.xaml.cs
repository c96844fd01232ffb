/*
 * Index window for lots. Its view model comes from the service locator and is bound as the
 * DataContext.
 */
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.DI.Infrastructure;
using System.Windows;

namespace Backoffice.UI.Views
{
    public partial class LotIndexWindow : BackofficeWindow
    {
        public LotIndexWindow()
        {
            InitializeComponent();
            var vm = ServiceLocator.GetRequiredService<LotIndexVM>();
            DataContext = vm;
        }
    }
}
