/*
 * Hosts an editor for a supplier receipt line: the constructor builds its view model from an
 * optional document line, and the view model's RequestClose hands back the edited line and closes
 * the dialog through DialogResult.
 */
using System.ComponentModel;
using System.Windows.Markup;
using Shared.Client.ViewModels;
using Shared.Client.Wpf.ViewModels;
using Shared.Data.Entities;
using System.Windows;
using Shared.Wpf.Components;

namespace Shared.Client.Wpf.Dialogs
{
    public partial class SupplierReceiptDetailDialog : TerminalDialog, IComponentConnector
    {
        public DocumentLine? Result { get; set; }
        
        public SupplierReceiptDetailDialog(DocumentLine? documentLine = null)
        {
            InitializeComponent();
            // In the designer no view model is built, so DataContext stays unset and no close
            // handler is attached.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                return;

            SupplierReceiptDetailViewModel viewModel = new(documentLine);
            viewModel.RequestClose += ViewModel_RequestClose;

            DataContext = viewModel;
        }

        private void ViewModel_RequestClose(bool hasResult, DocumentLine? result)
        {
            Result = result;
            DialogResult = hasResult;
        }
    }
}
