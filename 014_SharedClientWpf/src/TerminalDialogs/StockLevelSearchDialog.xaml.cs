/*
 * Hosts a stock level search built from the given inventory filter. When the view model raises
 * RequestClose, the chosen stock level is stored in Result first, and DialogResult is then set to
 * whether a result exists.
 */
using Shared.Client.Wpf.ViewModels;
using Shared.Data.Filters;
using Shared.Data.Models;
using Shared.Wpf.Components;

namespace Shared.Client.Wpf.TerminalDialogs;

public partial class StockLevelSearchDialog : TerminalDialog
{
    public StockLevel Result;

    public StockLevelSearchDialog(InventoryFilter filter)
    {
        InitializeComponent();
        var viewModel = new StockLevelSearchViewModel(filter);
        DataContext = viewModel;
        viewModel.RequestClose += ViewModel_RequestClose;
    }

    private void ViewModel_RequestClose(bool hasResult, StockLevel result)
    {
        Result = result;
        DialogResult = hasResult;
    }
}
