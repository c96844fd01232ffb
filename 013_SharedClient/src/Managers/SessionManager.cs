using Shared.Client.Enums;

namespace Shared.Client.Managers;

/// <summary>
/// Who is logged in on this program, at which terminal and in which mode; HasOfflineSupport is set
/// by programs that keep a local database (the BarnEntry terminal) so that screens push their saved
/// documents to the server.
/// </summary>
public class SessionManager
{
    public Guid? UserId { get; private set; }
    public Guid? TerminalId { get; private set; }
    public ApplicationMode ApplicationMode { get; private set; }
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
        HasOfflineSupport = false;
    }
}
