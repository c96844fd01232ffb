/*
 * Lets a user pick a customer through a modal search window and exposes the choice as a
 * two-way-bindable dependency property. The generated commands either store the search result or
 * clear it.
 */
using Backoffice.UI.Views;
using Shared.Data.Entities;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Windows;
using System.Windows.Controls;

namespace Backoffice.UI.UserControls;

/// <summary>
/// Lógica de interacción para CustomerPicker.xaml
/// </summary>

[ObservableObject]
public partial class CustomerPicker : UserControl
{
    public Customer? SelectedCustomer
    {
        get => (Customer?)GetValue(SelectedCustomerProperty);
        set => SetValue(SelectedCustomerProperty, value);
    }



    /// <summary>
    /// BindsTwoWayByDefault sends picks back to the bound source without Mode=TwoWay; the default
    /// is null.
    /// </summary>
    public static readonly DependencyProperty SelectedCustomerProperty =
        DependencyProperty.Register("SelectedCustomer", typeof(Customer),
        typeof(CustomerPicker), new FrameworkPropertyMetadata(null,
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public CustomerPicker()
    {
        InitializeComponent();
    }

    

    [RelayCommand]
    async Task IconClick()
    {
        var ofd = new CustomerSearchWindow();
        var result = ofd.ShowDialog();
        // Cancelling or closing the dialog (false or null) keeps the current selection.
        if (result != true || !result.HasValue) { return; }
        // A confirmed dialog with no customer also keeps the previous selection instead of
        // clearing it.
        if (ofd.Result == null) return;
        SelectedCustomer = ofd.Result;
        await Task.CompletedTask;
    }

    [RelayCommand]
    async Task ClearClick()
    {
        SelectedCustomer = null;
        await Task.CompletedTask;
    }
}
