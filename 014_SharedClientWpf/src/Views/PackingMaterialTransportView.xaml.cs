/*
 * Binds a supplier receipt view model from the service locator and collects scanner keystrokes in
 * a buffer, passing the buffered text to ParseText when a carriage return arrives; pasted text
 * goes to ParseText directly.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Shared.Client.Wpf.ViewModels;
using Shared.DI.Infrastructure;

namespace Shared.Client.Wpf.Views;

public partial class PackingMaterialTransportView : UserControl
{
    public PackingMaterialTransportView()
    {
        InitializeComponent();

        if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            return;

        var viewModel = ServiceLocator.GetRequiredService<SupplierReceiptViewModel>();
        DataContext = viewModel;
        PreviewTextInput += OnPreviewTextInput;
    }

    /// <summary>
    /// Holds the characters received since the last carriage return and is cleared after each
    /// parse.
    /// </summary>
    string _buffer = string.Empty;

    /// <summary>
    /// For BC-scanner only.
    /// </summary>
    private async void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
    {
        // Example: a scan arriving as '1', '2', '3', '\r' fills the buffer with "123" and parses
        // it on the fourth event; the carriage return is never added to the buffer.
        if (e.Text.EndsWith('\r'))
        {
            await ParseText(_buffer);
            _buffer = string.Empty;
        }
        else
        {
            _buffer += e.Text;
        }

        e.Handled = true;
    }

    public async void OnPaste(object sender, ExecutedRoutedEventArgs e)
    {
        if (Clipboard.ContainsText())
        {
            string text = Clipboard.GetText();
            await ParseText(text);
        }
        e.Handled = true;
    }

    private async Task ParseText(string text)
    {
        await Task.CompletedTask;
    }
}
