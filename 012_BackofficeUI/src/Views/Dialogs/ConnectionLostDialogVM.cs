using CommunityToolkit.Mvvm.ComponentModel;

namespace Backoffice.UI.Views.Dialogs;

/// <summary>
/// What ConnectionLostDialog shows while the API client tries to reconnect: the message and the
/// time the connection dropped. The application closes the dialog when the connection is back.
/// </summary>
public partial class ConnectionLostDialogVM : ObservableObject
{
    [ObservableProperty] private string message = "Ligação ao servidor perdida. A tentar restabelecer a ligação...";
    [ObservableProperty] private DateTime lostAt = DateTime.Now;
}
