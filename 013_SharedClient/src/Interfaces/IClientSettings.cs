namespace Shared.Client.Interfaces
{
    /// <summary>
    /// The connection settings a client program asks for on first run.
    /// </summary>
    public interface IClientSettings
    {
        string ApiHost { get; set; }
        int ApiPort { get; set; }
        string TerminalId { get; set; }
    }
}
