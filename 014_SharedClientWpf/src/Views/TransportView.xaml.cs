/*
 * Sends every typed character and any pasted clipboard text to a view model taken from the service
 * locator, so the view model receives the input instead of the child controls.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Shared.Client.Wpf.ViewModels;
using System.ComponentModel;
using Shared.DI.Infrastructure;

namespace Shared.Client.Wpf.Views;

/// <summary>
/// Interaction logic for TransportView.xaml
/// </summary>
public partial class TransportView : UserControl
{
    private TransportViewModel _viewModel;

    public TransportView()
    {
        // In the designer the constructor returns early, so no services are resolved and the
        // markup is not loaded.
        if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            return;
        
        _viewModel = ServiceLocator.GetRequiredService<TransportViewModel>();
        DataContext = _viewModel;
        PreviewTextInput += OnPreviewTextInput;
        InitializeComponent();
    }

    private void OnPreviewTextInput(object? sender, TextCompositionEventArgs e)
    {
        _viewModel.ProcessText(e.Text);
        // Marking the input handled keeps the text from reaching child controls.
        e.Handled = true;
    }

    private void OnPaste(object sender, ExecutedRoutedEventArgs e)
    {
        // Clipboard content that is not text is ignored.
        if (Clipboard.ContainsText())
        {
            string clipboardText = Clipboard.GetText();
            _viewModel.ProcessText(clipboardText);
        }
    }
}
