/*
 * Opens a stock-level search whose view model is built from the given filter; when the view model
 * asks to close, the handler stores its chosen stock level in Result and sets DialogResult.
 */
using Shared.Client.Wpf.ViewModels;
using Shared.Data.Filters;
using Shared.Data.Models;
using Shared.Wpf.Components;

namespace Shared.Client.Wpf.Dialogs;

public partial class StockLevelSearchDialog : TerminalDialog
{
    /// <summary>
    /// Stays null until the view model asks to close, and may still be null afterwards.
    /// </summary>
    public StockLevel? Result;

    public StockLevelSearchDialog(InventoryFilter filter)
    {
        InitializeComponent();
        var viewModel = new StockLevelSearchViewModel(filter);
        DataContext = viewModel;
        viewModel.RequestClose += ViewModel_RequestClose;
    }

    private void ViewModel_RequestClose(bool hasResult, StockLevel? result)
    {
        Result = result;
        DialogResult = hasResult;
    }
}
