/*
 * Implements the message dialog manager on top of the standard WPF MessageBox. It translates the
 * shared button and icon enums into MessageBox values and maps the box's answer back into the
 * shared result enum. Each converter is a switch that throws ArgumentOutOfRangeException for any
 * value it does not list, so a new member in one of the shared enums needs a matching case here.
 */
using System.Windows;
using Shared.Client.Enums;
using Shared.Client.Interfaces;

namespace Shared.Client.Wpf.Managers;

public class WpfMessageDialogManager : IMessageDialogManager
{
    public MessageDialogResult Show(
        string messageBoxText, 
        string caption = "",
        MessageDialogButton button = MessageDialogButton.Ok, 
        MessageDialogIcon icon = MessageDialogIcon.None)
    {
        // Both conversions run before the box opens, so an unmapped button or icon throws before
        // anything is shown; the call then blocks until the user closes the box.
        var result = MessageBox.Show(messageBoxText, caption, 
            ConvertToMessageBoxButton(button), 
            ConvertToMessageBoxImage(icon));
        return ConvertToMessageDialogResult(result);
    }
    
    /// <summary>
    /// Maps each listed MessageBox answer one to one onto the shared result enum.
    /// </summary>
    private MessageDialogResult ConvertToMessageDialogResult(MessageBoxResult result)
    {
        switch (result)
        {
            case MessageBoxResult.None:
                return MessageDialogResult.None;
            case MessageBoxResult.OK:
                return MessageDialogResult.Ok;
            case MessageBoxResult.Cancel:
                return MessageDialogResult.Cancel;
            case MessageBoxResult.Yes:
                return MessageDialogResult.Yes;
            case MessageBoxResult.No:
                return MessageDialogResult.No;
            default:
                throw new ArgumentOutOfRangeException(nameof(result), result, null);
        }
    }

    private MessageBoxButton ConvertToMessageBoxButton(MessageDialogButton button)
    {
        switch (button)
        {
            case MessageDialogButton.Ok:
                return MessageBoxButton.OK;
            case MessageDialogButton.OkCancel:
                return MessageBoxButton.OKCancel;
            case MessageDialogButton.YesNo:
                return MessageBoxButton.YesNo;
            case MessageDialogButton.YesNoCancel:
                return MessageBoxButton.YesNoCancel;
            default:
                throw new ArgumentOutOfRangeException(nameof(button), button, null);
        }
    }

    private MessageBoxImage ConvertToMessageBoxImage(MessageDialogIcon icon)
    {
        switch (icon)
        {
            case MessageDialogIcon.None:
                return MessageBoxImage.None;
            case MessageDialogIcon.Information:
                return MessageBoxImage.Information;
            case MessageDialogIcon.Question:
                return MessageBoxImage.Question;
            case MessageDialogIcon.Warning:
                return MessageBoxImage.Warning;
            case MessageDialogIcon.Error:
                return MessageBoxImage.Error;
            case MessageDialogIcon.Asterisk:
                return MessageBoxImage.Asterisk;
            // OK has no image of its own in this mapping and is shown with the Information image.
            case MessageDialogIcon.OK:
                return MessageBoxImage.Information;
            default:
                throw new ArgumentOutOfRangeException(nameof(icon), icon, null);
        }
    }
}
