namespace Shared.Client.Interfaces;

/// <summary>
/// The connection settings a client program keeps: the API server and the terminal it runs as.
/// </summary>
public interface IClientSettings
{
    string ApiHost { get; set; }
    int ApiPort { get; set; }
    string TerminalId { get; set; }
}
