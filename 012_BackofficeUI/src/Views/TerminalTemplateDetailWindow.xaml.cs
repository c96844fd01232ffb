/*
 * Shows one terminal template for viewing or editing by passing the optional id straight into a
 * new TerminalTemplateDetailVM; the cancel button closes the window.
 */
using System.ComponentModel;
using System.Windows;
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;

namespace Backoffice.UI.Views;
public partial class TerminalTemplateDetailWindow : BackofficeWindow
{
    private readonly TerminalTemplateDetailVM _viewModel;

    public TerminalTemplateDetailWindow(Guid? terminalTemplateId = null)
    {
        InitializeComponent();
        // A null id reaches the view model unchanged.
        _viewModel = new TerminalTemplateDetailVM(terminalTemplateId);
        DataContext = _viewModel;
    }

    private void Window_Closing(object sender, CancelEventArgs e)
    {
    }

    private void CancelClick(object sender, RoutedEventArgs e)
    {
        Close();
    }
}
