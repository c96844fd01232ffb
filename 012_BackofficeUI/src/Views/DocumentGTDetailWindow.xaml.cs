using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Wpf.Components;
using System;
using System.Net.Mime;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Backoffice.UI.Views
{
    /// <summary>
    /// Lógica de interacción para DocumentGTDetailWindow.xaml
    /// </summary>
    public partial class DocumentGTDetailWindow : BackofficeWindow
    {
        private readonly DocumentGTDetailVM _viewModel;
        public DocumentGTDetailWindow(Guid? documentId = null)
        {
            this.InitializeComponent();
            // The grid end-of-line handler below is not attached in this constructor; only XAML
            // wiring could invoke it.
            _viewModel = new DocumentGTDetailVM(documentId);
            this.DataContext = _viewModel;
            _viewModel.RequestClose += ViewModel_RequestClose;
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

            // Key names are compared as strings; Shift+Tab also triggers validation and then moves
            // forward.
            if (e.Key.ToString() == "Tab" || e.Key == Key.Enter)
            {
                // Handled stops the default focus move until validation has run.
                e.Handled = true; // Stop the immediate TAB/ENTER action
                HandleAsyncFocusLogic(textBox);
            }
        }
        /// <summary>
        /// async void since it is started from a key handler; exceptions after the await are not
        /// observed.
        /// </summary>
        private async void HandleAsyncFocusLogic(TextBox textBox)
        {
            // Now we can safely 'await' inside this method
            bool validate = await _viewModel.OnReferenceLostFocus();

            // Focus moves forward only when the reference is accepted.
            if (validate)
            {
                // Manually move focus to the NEXT element in the tab order
                textBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
            else
            {
                // Keep focus here and select the text for easy correction
                textBox.Focus();
                // Selecting all lets typing replace the rejected value.
                textBox.SelectAll();
            }
        }
        private async Task<bool> DataGrid_EndOfLineReachedAsync()
        {
            // Call the view model's logic and return its result directly.
            return await _viewModel.OnEndOfLine();
        }
    }
}
