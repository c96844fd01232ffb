/*
 * Holds one Vehicle in a two-way-bindable dependency property. The generated IconClickCommand
 * fills it from a modal VehicleSearchWindow, and ClearClickCommand sets it to null.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Data.Entities;
using Backoffice.UI.Views;

namespace Backoffice.UI.UserControls;

[ObservableObject]
public partial class VehiclePicker : UserControl
{
    /// <summary>
    /// Because of BindsTwoWayByDefault, a binding without an explicit Mode still writes picks and
    /// clears back to its source. The default is null.
    /// </summary>
    public static readonly DependencyProperty SelectedVehicleProperty =
        DependencyProperty.Register(
            nameof(SelectedVehicle),
            typeof(Vehicle),
            typeof(VehiclePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public Vehicle? SelectedVehicle
    {
        get => (Vehicle?)GetValue(SelectedVehicleProperty);
        set => SetValue(SelectedVehicleProperty, value);
    }

    [RelayCommand]
    private async Task IconClick()
    {
        var dialog = new VehicleSearchWindow();
        var result = dialog.ShowDialog();
        
        // ShowDialog returns bool?, so both false and null keep the current vehicle.
        if (result != true)
        {
            return;
        }
        
        // A dialog that is confirmed without a chosen vehicle also keeps the previous selection
        // instead of clearing it.
        if (dialog.Result == null)
        {
            return;
        }
        
        SelectedVehicle = dialog.Result;
        await Task.CompletedTask;
    }

    [RelayCommand]
    private async Task ClearClick()
    {
        SelectedVehicle = null;
        await Task.CompletedTask;
    }

    public VehiclePicker()
    {
        InitializeComponent();
    }
}
