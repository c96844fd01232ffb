namespace Shared.Client.Enums;

/// <summary>
/// Buttons a message dialog offers. OK and OKCancel are the same values under the spelling some
/// callers use.
/// </summary>
public enum MessageDialogButton
{
    Ok,
    OkCancel,
    YesNo,
    YesNoCancel,
    OK = Ok,
    OKCancel = OkCancel,
}
