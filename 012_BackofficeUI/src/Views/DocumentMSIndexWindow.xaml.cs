/*
 * Index window that loads its XAML and then takes a DocumentMSIndexVM from the shared service
 * locator as its data context.
 */
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.DI.Infrastructure;

namespace Backoffice.UI.Views;

///
/// Interaction logic for DocumentMSIndexWindow.xaml
///
public partial class DocumentMSIndexWindow : BackofficeWindow
{
    public DocumentMSIndexWindow()
    {
        InitializeComponent();
        DataContext = ServiceLocator.GetRequiredService<DocumentMSIndexVM>();
    }
}
