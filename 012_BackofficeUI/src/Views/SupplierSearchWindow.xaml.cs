using System.Windows;
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Backoffice.UI.Views;
public partial class SupplierSearchWindow : BackofficeWindow
{
    /// <summary>Gets whatever was returned from search</summary>
    public Supplier Result;

    /// <summary>Creates a new instance</summary>
    public SupplierSearchWindow(SupplierFilter? filter = null, string[]? includes = null)
    {
        // Create the VM first
        var viewModel = new SupplierSearchVM(filter, includes);
        // DataContext is set before InitializeComponent, so bindings resolve against the view
        // model as the XAML loads.
        DataContext = viewModel;
        viewModel.RequestClose += ViewModel_RequestClose;

        InitializeComponent();
    }


    /// <summary>Called when the result is returned</summary>
    private void ViewModel_RequestClose(bool hasResult, Supplier result)
    {
        Result = result;
        // Setting DialogResult closes the dialog; Result is assigned first so callers can read it
        // once ShowDialog returns.
        DialogResult = hasResult;
    }
}
