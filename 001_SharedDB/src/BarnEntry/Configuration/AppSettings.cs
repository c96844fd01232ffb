/*
 * Holds API host, port and terminal id as client settings; strings default empty.
 */
using Shared.Client.Interfaces;

namespace BarnEntry.Configuration
{
	public class AppSettings : IClientSettings
    {
        public string ApiHost { get; set; } = string.Empty;
        public int ApiPort { get; set; }
        public string TerminalId { get; set; } = string.Empty;
    }
}
