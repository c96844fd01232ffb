/*
 * Shows vehicle details through a view model built from the optional vehicle passed to the
 * constructor, and the cancel button simply closes the window.
 */
using System.ComponentModel;
using System.Windows;
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;

namespace Backoffice.UI.Views;

/// <summary>
/// Interação lógica para VehicleDetailWindow.xaml
/// </summary>
public partial class VehicleDetailWindow : BackofficeWindow
{
    private readonly VehicleDetailVM _viewModel;

    public VehicleDetailWindow(Vehicle? vehicle = null)
    {
        InitializeComponent();

        // A null vehicle is passed to the view model unchanged.
        _viewModel = new VehicleDetailVM(vehicle);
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
