/*
 * Shows a message as a modal MessageDialog view and returns the result the dialog recorded, so the
 * call blocks until the user closes it.
 */
using Shared.Client.Enums;
using Shared.Client.Wpf.Views;
using Shared.Client.Interfaces;

namespace Shared.Client.Wpf.Managers;

public class TerminalMessageDialogManager : IMessageDialogManager
{
    public MessageDialogResult Show(
        string messageBoxText, 
        string caption = "",
        MessageDialogButton button = MessageDialogButton.Ok, 
        MessageDialogIcon icon = MessageDialogIcon.None)
    {
        var dialog = new MessageDialog(messageBoxText, caption, button, icon);
        dialog.ShowDialog();

        return dialog.Result;
    }
}
