/*
 * Code-behind for a window that loads its XAML and uses as its DataContext a DocumentGTIndexVM
 * obtained from the shared service locator.
 */
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.DI.Infrastructure; // Required for ServiceLocator
using System.Windows;

namespace Backoffice.UI.Views
{
    public partial class DocumentGTIndexWindow : BackofficeWindow
    {
        public DocumentGTIndexWindow()
        {
            InitializeComponent();
            this.DataContext = ServiceLocator.GetRequiredService<DocumentGTIndexVM>();
        }
    }
}
