/*
 * Index window that loads its XAML and then binds to a DocumentOPIndexVM resolved through the
 * shared service locator.
 */
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.DI.Infrastructure;

namespace Backoffice.UI.Views;

///
/// Interaction logic for DocumentOPIndexWindow.xaml
///
public partial class DocumentOPIndexWindow : BackofficeWindow
{
    public DocumentOPIndexWindow()
    {
        InitializeComponent();
        DataContext = ServiceLocator.GetRequiredService<DocumentOPIndexVM>();
    }
}
