using System.Windows.Controls;
using System.Windows.Input;
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.Data.Entities;
using Shared.Data.ValueObjects;

namespace Backoffice.UI.Views;

/// <summary>
/// A document line with its allocations (lot, origin, pallet, quantity), opened from the GR, GT
/// and RM detail windows on a clone of the line; Result holds the edited line after OK.
/// </summary>
public partial class DocumentLineDetailDialog : BackofficeWindow
{
    public DocumentLine? Result;
    private readonly DocumentLineDetailVM _viewModel;

    public DocumentLineDetailDialog(OperationType operationType, bool isViewMode, Series series, DocumentLine documentLine, List<HandlingUnit> handlingUnits, DateTime? layDate = null, string? eggProducerCode = null, Location? originLocation = null, bool movesPackages = false)
    {
        InitializeComponent();
        _viewModel = new DocumentLineDetailVM(operationType, isViewMode, series, documentLine, handlingUnits, layDate, eggProducerCode, originLocation!, movesPackages);
        DataContext = _viewModel;
        _viewModel.RequestClose += ViewModel_RequestClose;
    }

    private void ViewModel_RequestClose(bool hasResult, DocumentLine result)
    {
        Result = result;
        DialogResult = hasResult;
    }

    /// <summary>
    /// Tab or Enter on the origin cell opens the stock search when the allocation has no origin
    /// yet; focus moves on only when one was picked.
    /// </summary>
    private async void Origin_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key != Key.Tab && e.Key != Key.Enter) return;
        if (sender is not Control control) return;
        e.Handled = true;
        if (await _viewModel.OnOriginCellLostFocus())
        {
            control.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }
    }
}
