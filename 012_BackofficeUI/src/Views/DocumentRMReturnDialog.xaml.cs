/*
 * Dialog that wraps a DocumentRMReturnVM created from the given document. It closes itself when
 * the view model raises RequestClose.
 */
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.Data.Entities;

namespace Backoffice.UI.Views;

/// <summary>
/// Interaction logic for DocumentRMReturnDialog.xaml
/// </summary>
public partial class DocumentRMReturnDialog : BackofficeWindow
{
    private readonly DocumentRMReturnVM _viewModel;

    public DocumentRMReturnDialog(Document document)
    {
        InitializeComponent();
        _viewModel = new DocumentRMReturnVM(document);
        DataContext = _viewModel;
        // This handler calls Close, so closing is always started by the view model.
        _viewModel.RequestClose += _viewModel_RequestClose;
    }

    private void _viewModel_RequestClose()
    {
        Close();
    }
}
