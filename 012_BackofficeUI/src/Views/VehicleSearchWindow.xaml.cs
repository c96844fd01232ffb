/*
 * Lets a caller pick a vehicle in a dialog: when the view model raises RequestClose, the chosen
 * vehicle is stored in Result and DialogResult ends the dialog.
 */
using System.Windows;
using System.Windows.Controls;
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;

namespace Backoffice.UI.Views;

/// <summary>
/// Interação lógica para VehicleSearchWindow.xaml
/// </summary>
public partial class VehicleSearchWindow : BackofficeWindow
{
    public Vehicle Result;

    public VehicleSearchWindow()
    {
        var viewModel = ServiceLocator.GetRequiredService<VehicleSearchVM>();
        DataContext = viewModel;
        viewModel.RequestClose += ViewModel_RequestClose;
        
        InitializeComponent();
    }
    
    private void ViewModel_RequestClose(bool hasResult, Vehicle result)
    {
        // Result is set before DialogResult, because setting DialogResult can close the dialog and
        // hand control back to a caller that then reads Result.
        Result = result;
        DialogResult = hasResult;
    }
}
