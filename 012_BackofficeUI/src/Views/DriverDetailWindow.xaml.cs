/*
 * Driver window that builds a DriverDetailVM from the driver passed in, which may be null, and
 * binds to it. Its Cancel button closes the window.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.Data.Entities;

namespace Backoffice.UI.Views;

///
/// Interaction logic for DriverDetailWindow.xaml
///
public partial class DriverDetailWindow : BackofficeWindow
{
    private readonly DriverDetailVM _viewModel;

    public DriverDetailWindow(Driver? driver = null)
    {
        InitializeComponent();
        _viewModel = new DriverDetailVM(driver);
        DataContext = _viewModel;
    }

    private void Window_Closing(object sender, CancelEventArgs e)
    {
        
    }
    
    /// <summary>
    /// Cancel closes the window here in code, without asking the view model.
    /// </summary>
    private void CancelClick(object sender, RoutedEventArgs e)
    {
        Close();
    }
}
