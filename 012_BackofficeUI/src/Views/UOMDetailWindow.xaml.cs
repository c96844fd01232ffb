/*
 * Shows a unit of measure for editing by passing the given UOM, or null, straight into a new
 * UOMDetailVM; the cancel button closes the window.
 */
using System.ComponentModel;
using System.Windows;
using Shared.Client.Wpf.Common;
using Shared.Data.Entities;
using Backoffice.UI.ViewModels;

namespace Backoffice.UI.Views;
public partial class UOMDetailWindow : BackofficeWindow
{
    private readonly UOMDetailVM _viewModel;

    public UOMDetailWindow(UOM? uom = null)
    {
        InitializeComponent();
        // A null uom goes to the view model unchanged.
        _viewModel = new UOMDetailVM(uom);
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
