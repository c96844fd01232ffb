using System.Windows.Controls;
using System.Windows.Input;
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;

namespace Backoffice.UI.Views;

///
/// Interaction logic for DocumentOPDetailWindow.xaml
///
public partial class DocumentOPDetailWindow : BackofficeWindow
{
    private readonly DocumentOPDetailVM _viewModel;

    /// <summary>
    /// A null documentId is passed through to the view model unchanged.
    /// </summary>
    public DocumentOPDetailWindow(Guid? documentId = null)
    {
        InitializeComponent();
        _viewModel = new DocumentOPDetailVM(documentId);
        // The handler is attached before DataContext, so a close request raised once bindings are
        // live still reaches Close.
        _viewModel.RequestClose += ViewModel_RequestClose;
        DataContext = _viewModel;
    }

    /// <summary>
    /// async void because WPF event handlers must return void; the event routing finishes before
    /// the await completes.
    /// </summary>
    private async void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (sender == null) return;
        if (sender is not TextBox textBox) return;

        if (e.Key == Key.Tab || e.Key == Key.Enter)
        {
            // The key is swallowed before the await, while the event is still routing, so focus
            // moves only when the view model accepts the reference.
            e.Handled = true;
            if (await _viewModel.OnReferenceLostFocus())
            {
                textBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }
    }
    
    /// <summary>
    /// Focus loss is decided while the event routes, so Handled is set before the await unless the
    /// view model has already accepted the reference; an answer that comes later and accepts it
    /// sends focus on to where it was going.
    /// </summary>
    private async void ByproductReference_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
        if (sender == null) return;
        if (sender is not TextBox textBox) return;
        
        var accepted = _viewModel.OnByproductReferenceLostFocus();
        if (!accepted.IsCompletedSuccessfully || !accepted.Result)
        {
            e.Handled = true;
        }
        if (!accepted.IsCompletedSuccessfully && await accepted)
        {
            e.NewFocus?.Focus();
        }
    }
    
    private async Task<bool> DataGrid_EndOfLineReachedAsync()
    {
        return await _viewModel.OnEndOfLine();
    }
    
    private void ViewModel_RequestClose()
    {
        Close();
    }

}
