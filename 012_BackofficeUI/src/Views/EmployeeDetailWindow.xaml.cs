using System.ComponentModel;
using System.Windows;
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;

namespace Backoffice.UI.Views;

///
/// Interaction logic for EmployeeDetailWindow.xaml
///
public partial class EmployeeDetailWindow : BackofficeWindow
{
    private readonly EmployeeDetailVM _viewModel;

    /// <summary>
    /// Opens the employee with the given id, or a new one when none is given.
    /// </summary>
    public EmployeeDetailWindow(Guid? employeeId = null)
    {
        InitializeComponent();
        _viewModel = new EmployeeDetailVM(employeeId);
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
