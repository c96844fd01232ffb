namespace Shared.Client.Enums;

/// <summary>
/// How a user works in a session: at a desk with name and password (Backoffice) or at a touch
/// terminal with a PIN (TouchPad, which the terminal programs call Terminal or Barn).
/// </summary>
public enum ApplicationMode
{
    Backoffice,
    TouchPad,
    MobileHandling,
    Terminal = TouchPad,
    Barn = TouchPad,
}
