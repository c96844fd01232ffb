/*
 * Code-behind for a window that loads its XAML and uses as its DataContext a DocumentDFIndexVM
 * obtained from the shared service locator.
 */
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.DI.Infrastructure; // Required for ServiceLocator
using System.Windows;

namespace Backoffice.UI.Views
{
    public partial class DocumentDFIndexWindow : BackofficeWindow
    {
        public DocumentDFIndexWindow()
        {
            InitializeComponent();
            this.DataContext = ServiceLocator.GetRequiredService<DocumentDFIndexVM>();
        }
    }
}
