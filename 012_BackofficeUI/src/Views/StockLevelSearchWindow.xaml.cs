/*
 * Runs a stock-level search as a dialog: the view model gets the caller's filter, and its
 * RequestClose hands back the chosen result and the dialog outcome.
 */
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.Data.Filters;
using Shared.Data.Models;
using Microsoft.Extensions.DependencyInjection;
using Shared.DI.Infrastructure;

namespace Backoffice.UI.Views;
public partial class StockLevelSearchWindow : BackofficeWindow
{
    /// <summary>Gets whatever was returned from search</summary>
    public StockLevel Result;

    /// <summary>Creates a new instance</summary>
    public StockLevelSearchWindow(InventoryFilter filter)
    {
        InitializeComponent();

        // ActivatorUtilities fills the other constructor parameters from the service provider and
        // passes filter in as an explicit argument.
        var viewModel = ActivatorUtilities.CreateInstance<StockLevelSearchVM>(ServiceLocator.ServiceProvider, filter);
        DataContext = viewModel;

        viewModel.RequestClose += ViewModel_RequestClose;
    }

    /// <summary>Called when the result is returned</summary>
    private void ViewModel_RequestClose(bool hasResult, StockLevel result)
    {
        Result = result;
        // Setting DialogResult closes a window opened with ShowDialog and returns hasResult to the
        // caller, who then reads Result.
        DialogResult = hasResult;
    }
}
