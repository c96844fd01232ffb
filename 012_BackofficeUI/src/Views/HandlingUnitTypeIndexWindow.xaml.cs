/*
 * Index window for handling unit types. Its view model is resolved from the service locator rather
 * than built here, and is then bound as the DataContext.
 */
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.DI.Infrastructure;
using System.Windows;

namespace Backoffice.UI.Views
{
    public partial class HandlingUnitTypeIndexWindow : BackofficeWindow
    {
        public HandlingUnitTypeIndexWindow()
        {
            InitializeComponent();
            var vm = ServiceLocator.GetRequiredService<HandlingUnitTypeIndexVM>();
            DataContext = vm;
        }
    }
}
