using Shared.Client.Enums;

namespace Shared.Client.Managers;

/// <summary>
/// The signed-in session of a client program: who logged in, on which terminal and in which mode.
/// Started after the login window closes with a result and ended when the main window closes.
/// </summary>
public class SessionManager
{
    public Guid? UserId { get; private set; }
    public Guid? TerminalId { get; private set; }
    public ApplicationMode ApplicationMode { get; private set; }

    /// <summary>
    /// True on a terminal that keeps a local database and sends its documents to the server later.
    /// </summary>
    public bool HasOfflineSupport { get; private set; }

    public bool IsLoggedIn() => UserId.HasValue;

    public void StartSession(Guid userId, Guid? terminalId, ApplicationMode applicationMode, bool hasOfflineSupport)
    {
        UserId = userId;
        TerminalId = terminalId;
        ApplicationMode = applicationMode;
        HasOfflineSupport = hasOfflineSupport;
    }

    public void EndSession()
    {
        UserId = null;
        TerminalId = null;
        ApplicationMode = default;
        HasOfflineSupport = false;
    }
}
