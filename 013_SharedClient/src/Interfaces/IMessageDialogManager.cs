using Shared.Client.Enums;

namespace Shared.Client.Interfaces;

/// <summary>
/// Shows a message to the user and returns the button chosen.
/// </summary>
public interface IMessageDialogManager
{
    MessageDialogResult Show(
        string messageBoxText,
        string caption = "",
        MessageDialogButton button = MessageDialogButton.Ok,
        MessageDialogIcon icon = MessageDialogIcon.None);
}
