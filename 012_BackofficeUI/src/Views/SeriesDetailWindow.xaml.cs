/*
 * Shows one series in a detail window by passing the optional id straight into a new
 * SeriesDetailVM; the cancel button closes the window.
 */
using System.ComponentModel;
using System.Windows;
using Shared.Client.Wpf.Common;
using Backoffice.UI.ViewModels;

namespace Backoffice.UI.Views;
public partial class SeriesDetailWindow : BackofficeWindow
{
    private readonly SeriesDetailVM _viewModel;

    public SeriesDetailWindow(Guid? seriesId = null)
    {
        InitializeComponent();
        // A null id goes to the view model unchanged.
        _viewModel = new SeriesDetailVM(seriesId);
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
