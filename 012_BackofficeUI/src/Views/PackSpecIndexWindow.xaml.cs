/*
 * Index window for pack specs. The view model is resolved from the service locator and bound as
 * the DataContext.
 */
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.DI.Infrastructure;
using System.Windows;

namespace Backoffice.UI.Views
{
    public partial class PackSpecIndexWindow : BackofficeWindow
    {
        public PackSpecIndexWindow()
        {
            InitializeComponent();
            var vm = ServiceLocator.GetRequiredService<PackSpecIndexVM>();
            DataContext = vm;
        }
    }
}
