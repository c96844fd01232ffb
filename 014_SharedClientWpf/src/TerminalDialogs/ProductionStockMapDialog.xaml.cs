/*
 * Shows a ProductionStockMapViewModel and, when it raises RequestClose, stores the returned
 * Document in Result and sets DialogResult from its flag.
 */
using Shared.Client.ViewModels;
using Shared.Data.Entities;
using Shared.Wpf.Components;

namespace Shared.Client.Wpf.TerminalDialogs;

/// <summary>
/// Interaction logic for ProductionStockMapDialog.xaml
/// </summary>
public partial class ProductionStockMapDialog : TerminalDialog
{
    public ProductionStockMapDialog(ProductionStockMapViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
        viewModel.RequestClose += ViewModel_RequestClose;
    }

    public Document Result { get; set; }
    private void ViewModel_RequestClose(bool hasResult, Document result)
    {
        // Result is assigned before DialogResult so it is already in place when DialogResult
        // changes.
        Result = result;
        DialogResult = hasResult;
    }
}
