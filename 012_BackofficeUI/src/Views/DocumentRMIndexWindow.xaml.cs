/*
 * Index window that resolves a DocumentRMIndexVM from the service locator, gives the view model a
 * reference to this window and binds to it.
 */
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.DI.Infrastructure;

namespace Backoffice.UI.Views;

///
/// Interaction logic for DocumentRMIndexWindow.xaml
///
public partial class DocumentRMIndexWindow : BackofficeWindow
{
    public DocumentRMIndexWindow()
    {
        InitializeComponent();
        var viewModel = ServiceLocator.GetRequiredService<DocumentRMIndexVM>();
        viewModel.Window = this;
        DataContext = viewModel;
    }
}
