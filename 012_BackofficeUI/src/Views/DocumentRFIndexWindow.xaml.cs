/*
 * Index window that loads its XAML and then uses a DocumentRFIndexVM from the shared service
 * locator as its data context.
 */
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.DI.Infrastructure;

namespace Backoffice.UI.Views;

/// <summary>
/// Interaction logic for DocumentRFIndexWindow.xaml
/// </summary>
public partial class DocumentRFIndexWindow : BackofficeWindow
{
    public DocumentRFIndexWindow()
    {
        InitializeComponent();
        DataContext = ServiceLocator.GetRequiredService<DocumentRFIndexVM>();
    }
}
