using System.Windows;
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.Data.Entities;
using Shared.Data.ValueObjects;

namespace Backoffice.UI.Views;

/// <summary>
/// One document line with its allocations (lot, origin, pallet, quantity), opened by the GR, GT
/// and RM detail screens on a copy of the line; Result is the edited line when it is saved.
/// </summary>
public partial class DocumentLineDetailDialog : BackofficeWindow
{
    public DocumentLine? Result;
    private readonly DocumentLineDetailVM _viewModel;

    public DocumentLineDetailDialog(OperationType operationType, bool isViewMode, Series series, DocumentLine documentLine,
        List<HandlingUnit> handlingUnits, DateTime? layDate = null, string? eggProducerCode = null,
        Location originLocation = null!, bool movesPackages = false)
    {
        InitializeComponent();
        _viewModel = new DocumentLineDetailVM(operationType, isViewMode, series, documentLine, handlingUnits, layDate, eggProducerCode, originLocation, movesPackages);
        DataContext = _viewModel;
        _viewModel.RequestClose += ViewModel_RequestClose;
    }

    private void ViewModel_RequestClose(bool hasResult, DocumentLine result)
    {
        Result = result;
        DialogResult = hasResult;
    }

    /// <summary>
    /// Picks the selected allocation's origin (location, lot and pallet) from the stock at the
    /// document's origin.
    /// </summary>
    private async void OriginClick(object sender, RoutedEventArgs e)
    {
        await _viewModel.OnOriginCellLostFocus();
    }
}
