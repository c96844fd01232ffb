using Shared.Client.Enums;

namespace Shared.Client;

/// <summary>
/// What the login window hands back: the signed-in user and the mode the user signed in with.
/// </summary>
public class LoginWindowResult
{
    public Guid UserId { get; set; }
    public ApplicationMode ApplicationMode { get; set; }
}
