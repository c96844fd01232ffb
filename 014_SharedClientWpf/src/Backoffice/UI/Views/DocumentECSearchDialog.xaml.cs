/*
 * Shows the document search view model in a window. When the view model asks to close, it stores
 * the chosen document and sets the dialog result.
 */
using Shared.Client.Interfaces;
using System.Windows;
using Shared.Client.ViewModels;
using Shared.Data.Entities;

namespace Backoffice.UI.Views
{
    public partial class DocumentECSearchDialog : Window, IDocumentECSearchDialog
    {
        public Document? Result { get; set; }

        public DocumentECSearchDialog(DocumentECSearchDialogViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.RequestClose += ViewModel_RequestClose;
        }

        private void ViewModel_RequestClose(bool hasResult, Document? result)
        {
            Result = result;
            // With ShowDialog, setting DialogResult closes the window, so Result is assigned first
            // for the caller to read.
            DialogResult = hasResult;
        }
    }
}
