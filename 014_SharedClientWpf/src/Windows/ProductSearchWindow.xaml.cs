/*
 * Hosts a product search view model as a dialog, and when it asks to close, keeps the chosen
 * product and sets the dialog result.
 */
using Shared.Client.Wpf.ViewModels;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Wpf.Components;
using System.Windows;

namespace Shared.Client.Wpf.Windows;

public partial class ProductSearchWindow : BaseTerminalWindow
{
    public Product? Result;


    public ProductSearchWindow(ProductFilter? filter = null, string[]? includes = null)
    {
        ProductSearchViewModel vm = new(filter, includes);
        DataContext = vm;
        vm.RequestClose += ViewModel_RequestClose;
        InitializeComponent();
    }

    private void ViewModel_RequestClose(bool hasResult, Product? result)
    {
        // Set before DialogResult so the product is already stored when ShowDialog returns.
        Result = result;
        // Assigning DialogResult closes a window opened with ShowDialog.
        DialogResult = hasResult;
    }
}
