/*
 * Shows the connection-lost dialog, bound to a new view model, and its Quit button shuts down the
 * whole application.
 */
using Shared.Client.Wpf.Common;
using System.Windows;

namespace Backoffice.UI.Views.Dialogs;

public partial class ConnectionLostDialog : BackofficeWindow
{
    public ConnectionLostDialog()
    {
        InitializeComponent();
        DataContext = new ConnectionLostDialogVM();
    }

    private void Quit_Click(object sender, RoutedEventArgs e)
    {
        Application.Current.Shutdown();
    }
}
