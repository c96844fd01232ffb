/*
 * A modal on-screen number pad that edits one string through its buttons and the physical Enter
 * and Escape keys. The constructor seeds InputText, which the XAML reaches through DataContext,
 * and on load the text box is focused with its text selected. The digit, backspace and clear
 * handlers rewrite InputText. Done copies it to Result and closes with DialogResult true, while
 * Escape closes with false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Wpf.Components;

namespace Shared.Wpf.Dialogs
{
    /// <summary>
    /// Interaction logic for NumericKeypadDialog.xaml
    /// </summary>
    [ObservableObject]
    public partial class NumericKeypadDialog : TerminalDialog {
        /// <summary>
        /// Filled only on confirming, so callers should read it only when ShowDialog returned true.
        /// </summary>
        public string Result;
        [ObservableProperty]
        private string inputText = string.Empty;
        
        public NumericKeypadDialog(string? text = null, string? title = null) {
            InitializeComponent();
            InputText = text ?? string.Empty;
            Title = title ?? "";
            // Binding the dialog to itself lets the XAML reach InputText and its change
            // notifications.
            DataContext = this;
            Loaded += Window_Loaded;
            textbox.PreviewKeyDown += Textbox_PreviewKeyDown;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            textbox.Focus();
            // Selecting the whole text means the first keypad press replaces the preset value
            // instead of extending it.
            textbox.SelectionLength = textbox.Text.Length;
        }
        
        private void Textbox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter confirms the input
            if (e.Key.ToString() == "Return") {
                // Marking the key handled keeps the text box from acting on Enter as well.
                e.Handled = true;
                DoneButton_Click(sender, e);
                return;
            }
            
            // Escape cancels the dialog
            if (e.Key.ToString() == "Escape") {
                e.Handled = true;
                EscButton_Click(sender, e);
                return;
            }
        }

        public void NumericButton_Click(object sender, RoutedEventArgs e) {
            if (sender is not Button button) {
                return; // Ensure the sender is a Button
            }

            var selectionLength = textbox.SelectionLength;
            // A selection is deleted first, but new content is always appended at the end, not at
            // the caret: "123" with "2" selected, then "4", gives "134".
            if (selectionLength > 0) {
                var selectionStart = textbox.SelectionStart;
                InputText = InputText.Remove(selectionStart, selectionLength);
            }

            var content = button.Content.ToString() ?? "";
            InputText += content;

            // Move cursor to the end after appending content
            textbox.SelectionStart = InputText.Length;
        }

        public void BackspaceButton_Click(object sender, RoutedEventArgs e) {
            if (string.IsNullOrEmpty(InputText)) {
                return;
            }

            var selectionLength = textbox.SelectionLength;
            if (selectionLength > 0) {
                var selectionStart = textbox.SelectionStart;
                InputText = InputText.Remove(selectionStart, selectionLength);
            }
            else {
                // Without a selection the last character goes, whatever the caret position.
                InputText = InputText.Substring(0, InputText.Length - 1);
            }
            
            // Move cursor to the end
            textbox.SelectionStart = InputText.Length;
        }

        public void ClearButton_Click(object sender, RoutedEventArgs e)
        {
            InputText = string.Empty;
        }
        
        private void DoneButton_Click(object sender, RoutedEventArgs e) {
            Result = InputText;
            DialogResult = true;
        }

        private void EscButton_Click(object sender, RoutedEventArgs e) {
            DialogResult = false;
        }
    }
}
