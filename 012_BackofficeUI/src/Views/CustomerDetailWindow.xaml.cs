using System.ComponentModel;
using System.Windows;
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;

namespace Backoffice.UI.Views;

///
/// Interaction logic for CustomerDetailWindow.xaml
///
public partial class CustomerDetailWindow : BackofficeWindow
{
    private readonly CustomerDetailVM _viewModel;

    /// <summary>
    /// Opens the customer with the given id, or a new one when none is given.
    /// </summary>
    public CustomerDetailWindow(Guid? customerId = null)
    {
        InitializeComponent();
        _viewModel = new CustomerDetailVM(customerId);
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
