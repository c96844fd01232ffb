/*
 * Binds the transport view model from the service locator and sends all typed and pasted text to
 * its ProcessText, so the view model, not the focused control, interprets the input.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Shared.Client.Wpf.ViewModels;
using Shared.DI.Infrastructure;

namespace Shared.Client.Wpf.Views
{
    public partial class EggTransportView : UserControl
    {
        private readonly TransportViewModel _viewModel;

        public EggTransportView()
        {
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                return;

            _viewModel = ServiceLocator.GetRequiredService<TransportViewModel>();
            DataContext = _viewModel;
            // Attached to the control itself, so preview input from any focused descendant tunnels
            // through this handler first.
            PreviewTextInput += OnPreviewTextInput;
            InitializeComponent();
        }

        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            _viewModel.ProcessText(e.Text);
            // Marking the input handled stops child text boxes from receiving the characters as
            // ordinary text input.
            e.Handled = true;
        }

        private void OnPaste(object sender, ExecutedRoutedEventArgs e)
        {
            // Non-text clipboard content is ignored.
            if (Clipboard.ContainsText())
            {
                string text = Clipboard.GetText();
                _viewModel.ProcessText(text);
            }
        }
    }
}
