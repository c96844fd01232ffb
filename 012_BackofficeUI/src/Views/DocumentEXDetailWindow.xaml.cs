using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Wpf.Components;
using System;
using System.Net.Mime;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Backoffice.UI.Views
{
    /// <summary>
    /// Lógica de interacción para DocumentEXDetailWindow.xaml
    /// </summary>
    public partial class DocumentEXDetailWindow : BackofficeWindow
    {
        private readonly DocumentEXDetailVM _viewModel;
        public DocumentEXDetailWindow(Guid? documentId = null)
        {
            this.InitializeComponent();
            _viewModel = new DocumentEXDetailVM(documentId);
            // The view model keeps a reference to this window, so it can act on the view directly
            // and shares its lifetime.
            _viewModel.Window = this;
            this.DataContext = _viewModel;
            // Subscribed after the context is set; the handler only closes the window.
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

            // Key names are compared as strings; Shift+Tab still reports Tab and moves forward
            // after validation.
            if (e.Key.ToString() == "Tab" || e.Key.ToString() == "Return")
            {
                // Handled stops the default focus move so validation decides where focus goes.
                e.Handled = true; // Stop the immediate TAB/ENTER action
                HandleAsyncFocusLogic(textBox);
            }
        }
        /// <summary>
        /// async void since it is started from a key handler; an exception after the await reaches
        /// no caller.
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
    }
}
