/*
 * Code-behind for a terminal dialog that binds to a supplied configuration view model and closes
 * on cancel.
 */
using System.Windows;
using Shared.Client.Wpf.ViewModels;
using Shared.Wpf.Components;
using Application = System.Windows.Application;

namespace Shared.Client.Wpf.Dialogs;

/// <summary>
///     Interaction logic for TerminalConfigurationDialog.xaml
/// </summary>
public partial class TerminalConfigurationDialog : TerminalDialog
{
    public TerminalConfigurationDialog(TerminalConfigurationViewModel viewModel)
    {
        // Set before InitializeComponent so XAML bindings find the view model as they are created.
        DataContext = viewModel;

        InitializeComponent();
    }

    private void Cancel_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }
}
