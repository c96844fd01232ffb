/*
 * Binds the dialog to a production plan map view model and, when the view model requests closing,
 * stores the returned document and sets the dialog result.
 */
using Shared.Client.ViewModels;
using Shared.Data.Entities;
using Shared.Wpf.Components;

namespace Shared.Client.Wpf.TerminalDialogs;

public partial class ProductionPlanMapDialog : TerminalDialog
{
    public Document? Result { get; set; }

    public ProductionPlanMapDialog(ProductionPlanMapViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
        viewModel.RequestClose += ViewModel_RequestClose;
    }

    private void ViewModel_RequestClose(bool hasResult, Document? result)
    {
        // Result is stored before DialogResult, so it is already set when anything reacting to the
        // dialog result reads it.
        Result = result;
        DialogResult = hasResult;
    }
}
