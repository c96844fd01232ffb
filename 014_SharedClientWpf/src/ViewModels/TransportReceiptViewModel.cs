/*
 * Backs the transport receipt screen with two commands: one opens a document barcode dialog and
 * the other a document integration dialog, each shown modally without its outcome being read.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Wpf.Dialogs;

namespace Shared.Client.Wpf.ViewModels;

public partial class TransportReceiptViewModel : ObservableObject
{
    public TransportReceiptViewModel()
    {

    }

    [RelayCommand]
    public async Task ReadBarcode()
    {
        var dialog = new DocumentBarcodeDialog();

        dialog.ShowDialog();

        await Task.CompletedTask;
    }

    [RelayCommand]
    public async Task ReadQR()
    {
        var dialog = new DocumentIntegrationDialog();

        dialog.ShowDialog();

        await Task.CompletedTask;
    }
}
