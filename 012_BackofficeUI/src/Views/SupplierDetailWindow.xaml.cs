using System.ComponentModel;
using System.Windows;
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;

namespace Backoffice.UI.Views;

///
/// Interaction logic for SupplierDetailWindow.xaml
///
public partial class SupplierDetailWindow : BackofficeWindow
{
    private readonly SupplierDetailVM _viewModel;

    /// <summary>
    /// Opens the supplier with the given id, or a new one when none is given.
    /// </summary>
    public SupplierDetailWindow(Guid? supplierId = null)
    {
        InitializeComponent();
        _viewModel = new SupplierDetailVM(supplierId);
        DataContext = _viewModel;
    }

    private void Window_Closing(object sender, CancelEventArgs e)
    {
    }

    private void CancelClick(object sender, RoutedEventArgs e)
    {
        Close();
    }
}
