/*
 * Hosts the return-to-supplier view model. The constructor connects the window, the close request
 * and the grid's end-of-line event to it. The reference box's key handler asks the view model to
 * resolve the typed reference before focus may move on.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;

namespace Backoffice.UI.Views
{
    /// <summary>
    /// The detail of a return to a supplier, after DocumentMSDetailWindow.
    /// </summary>
    public partial class DocumentDFDetailWindow : BackofficeWindow
    {
        private readonly DocumentDFDetailVM _viewModel;

        public DocumentDFDetailWindow(Guid? documentId = null)
        {
            InitializeComponent();
            _viewModel = new DocumentDFDetailVM(documentId);
            // Set before any command can run, so the view model can own its dialogs with this
            // window.
            _viewModel.Window = this;
            DataContext = _viewModel;
            _viewModel.RequestClose += Close;
            dataGrid.EndOfLineReachedAsync += _viewModel.OnEndOfLine;
        }

        private async void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (sender is not TextBox textBox) return;
            if (e.Key != Key.Tab && e.Key != Key.Enter) return;
            // Tab and Enter are always swallowed. Focus moves only when the check passes;
            // otherwise the text is selected for retyping.
            e.Handled = true;
            if (await _viewModel.OnReferenceLostFocus())
            {
                textBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
            else
            {
                textBox.Focus();
                textBox.SelectAll();
            }
        }
    }
}
