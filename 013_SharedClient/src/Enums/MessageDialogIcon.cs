namespace Shared.Client.Enums;

/// <summary>
/// Icon a message dialog shows. Info, Exclamation, Success and Confirmation are other names callers
/// use for Information, Warning, OK and Question.
/// </summary>
public enum MessageDialogIcon
{
    None,
    Information,
    Question,
    Warning,
    Error,
    Asterisk,
    OK,
    Info = Information,
    Exclamation = Warning,
    Success = OK,
    Confirmation = Question,
}
