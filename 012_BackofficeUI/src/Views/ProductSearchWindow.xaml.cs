using System.Windows;
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Backoffice.UI.Views;

/// <summary>
/// The office search window for products (ProductSearchVM), as SupplierSearchWindow is for
/// suppliers; the product picker and the line dialogs open it.
/// </summary>
public partial class ProductSearchWindow : BackofficeWindow
{
    /// <summary>Gets whatever was returned from search</summary>
    public Product? Result;

    /// <summary>Creates a new instance</summary>
    public ProductSearchWindow(ProductFilter? filter = null, string[]? includes = null)
    {
        // Create the VM first
        var viewModel = new ProductSearchVM(filter, includes);
        // DataContext is set before InitializeComponent, so bindings resolve against the view
        // model as the XAML loads.
        DataContext = viewModel;
        viewModel.RequestClose += ViewModel_RequestClose;

        InitializeComponent();
    }


    /// <summary>Called when the result is returned</summary>
    private void ViewModel_RequestClose(bool hasResult, Product? result)
    {
        Result = result;
        // Setting DialogResult closes the dialog; Result is assigned first so callers can read it
        // once ShowDialog returns.
        DialogResult = hasResult;
    }
}
