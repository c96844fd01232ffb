using System.Collections.Concurrent;

namespace ApiServer;

/// <summary>
/// Stands in for the API server's record of connected terminals: connection id to terminal id.
/// </summary>
public class ConnectedTerminals
{
    private readonly ConcurrentDictionary<string, Guid> _terminals = new();

    public void Add(string connectionId, Guid terminalId) => _terminals[connectionId] = terminalId;

    public Guid? Remove(string connectionId) => _terminals.TryRemove(connectionId, out var terminalId) ? terminalId : null;

    public List<Guid> TerminalIds => _terminals.Values.Distinct().ToList();
}
