/*
 * Picker control that exposes the chosen supplier as a two-way bindable property; its generated
 * IconClickCommand opens a modal supplier search and copies a confirmed result in, while
 * ClearClickCommand resets it to null.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Backoffice.UI.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Data.Entities;

namespace Backoffice.UI.UserControls;

[ObservableObject]
public partial class SupplierPicker : UserControl
{
    /// <summary>
    /// Binds two-way by default, so a plain XAML binding writes picks back to its source without
    /// Mode=TwoWay.
    /// </summary>
    public static readonly DependencyProperty SelectedSupplierProperty =
        DependencyProperty.Register(nameof(SelectedSupplier), typeof(Supplier), typeof(SupplierPicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public Supplier? SelectedSupplier
    {
        get => (Supplier?)GetValue(SelectedSupplierProperty);
        set => SetValue(SelectedSupplierProperty, value);
    }

    public SupplierPicker()
    {
        InitializeComponent();
    }

    [RelayCommand]
    private async Task IconClick()
    {
        var win = new SupplierSearchWindow(null, null);
        var ok = win.ShowDialog();
        // Cancelling or closing the dialog leaves the current selection unchanged.
        if (ok != true)
        {
            return;
        }

        if (win.Result == null) return;
        SelectedSupplier = win.Result;
        await Task.CompletedTask;
    }

    [RelayCommand]
    private async Task ClearClick()
    {
        SelectedSupplier = null;
        await Task.CompletedTask;
    }
}
