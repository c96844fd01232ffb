using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Wpf.Components;
using System;
using System.Net.Mime;
using System.Runtime;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Backoffice.UI.Views
{
    /// <summary>
    /// Lógica de interacción para DocumentECDetailWindow.xaml
    /// </summary>
    public partial class DocumentECDetailWindow : BackofficeWindow
    {
        private readonly DocumentECDetailVM _viewModel;
        /// <summary>
        /// A null id leaves the view model to decide what to load; the window only hosts it.
        /// </summary>
        public DocumentECDetailWindow(Guid? documentId = null)
        {
            this.InitializeComponent();
            _viewModel = new DocumentECDetailVM(documentId);
            // Subscribed before the context is set; the handler only closes the window.
            _viewModel.RequestClose += ViewModel_RequestClose;
            this.DataContext = _viewModel;
        }
        /// <summary>
        /// Shown code never attaches this handler here; it is reachable only if the XAML wires it
        /// to the grid.
        /// </summary>
        private async Task<bool> DataGrid_EndOfLineReachedAsync()
        {
            // Call the view model's logic and return its result directly.
            return await _viewModel.OnEndOfLine();
        }

        private void ViewModel_RequestClose()
        {
            this.Close();
        }
        private void TextBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (sender == null) return;
            var textBox = sender as TextBox;
            if (textBox == null) return;

            // Comparing key names as strings matches only the exact Tab and Enter values;
            // Shift+Tab still reports Tab and is treated as forward movement.
            if (e.Key.ToString() == "Tab" || e.Key.ToString() == "Return")
            {
                // Marking the key handled stops WPF moving focus before the reference is checked,
                // so focus moves only after validation.
                e.Handled = true; // Stop the immediate TAB/ENTER action
                HandleAsyncFocusLogic(textBox);
            }
        }
        /// <summary>
        /// async void because it is started from a key handler; an exception thrown after the await
        /// is not observed by the caller.
        /// </summary>
        private async void HandleAsyncFocusLogic(TextBox textBox)
        {
            // Now we can safely 'await' inside this method
            bool validate = await _viewModel.OnReferenceLostFocus();

            // On success focus moves forward in tab order; on failure it stays so the entry can be
            // corrected.
            if (validate)
            {
                // Manually move focus to the NEXT element in the tab order
                textBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
            else
            {
                // Keep focus here and select the text for easy correction
                textBox.Focus();
                // Selecting all lets the next keystroke replace the rejected value.
                textBox.SelectAll();
            }
        }
    }
}
