/*
 * Shows a configuration view model in a window and returns its outcome: the view model calls
 * RequestClose, which stores the settings in Result and sets DialogResult, and the port box
 * rejects keystrokes that are not numeric.
 */
using System.Windows;
using System.Windows.Input;
using Shared.Client.Interfaces;
using Shared.Client.ViewModels;

namespace Shared.Client.Wpf.Dialogs;

public partial class ConfigurationDialog : Window
{
    public IClientSettings Result;

    public ConfigurationDialog(ConfigurationViewModel viewModel )
    {
        this.DataContext = viewModel;
        viewModel.RequestClose = ConfigurationViewModel_RequestClose;   
        InitializeComponent();
    }
    
    private void PortTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
        e.Handled = !IsTextNumeric(e.Text);
    }

    private static bool IsTextNumeric(string text)
    {
        return int.TryParse(text, out _); // Checks if text is a number
    }

    private void ConfigurationViewModel_RequestClose(bool HasResult, IClientSettings Result)
    {
        // Assigned before DialogResult, because setting DialogResult closes a window opened with
        // ShowDialog.
        this.Result = Result;
        this.DialogResult = HasResult;     
    }    
}
