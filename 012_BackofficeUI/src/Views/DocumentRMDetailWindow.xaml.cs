/*
 * Detail window for one document, built around a DocumentRMDetailVM created from an optional id
 * and given a reference to this window. The window closes on the view model's RequestClose. Tab
 * and Enter in a reference box are held back until the view model's asynchronous check gives its
 * answer.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;

namespace Backoffice.UI.Views;

///
/// Interaction logic for DocumentRMDetailWindow.xaml
///
public partial class DocumentRMDetailWindow : BackofficeWindow
{
    private readonly DocumentRMDetailVM _viewModel;
    
    public DocumentRMDetailWindow(Guid? documentId = null)
    {
        InitializeComponent();
        _viewModel = new DocumentRMDetailVM(documentId);
        _viewModel.Window = this;
        DataContext = _viewModel;
        _viewModel.RequestClose += _viewModel_RequestClose;
    }
    
    private void _viewModel_RequestClose()
    {
        Close();
    }
    
    private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (sender == null) return;
        if (sender is not TextBox textBox) return;

        if (e.Key == Key.Tab || e.Key == Key.Enter)
        {
            // The key is swallowed at once, before the check finishes, so focus does not move on
            // its own.
            e.Handled = true; 
            HandleAsyncFocusLogic(textBox);
        }
    }

    private async void HandleAsyncFocusLogic(TextBox textBox)
    {
        if (await _viewModel.OnReferenceLostFocus())
        {
            textBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }
        else
        {
            // When the check fails, the box takes focus back and selects its text for correction.
            textBox.Focus();
            textBox.SelectAll();
        }
    }
}
