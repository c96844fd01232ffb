using Shared.Common.Enums;
using NuGet.Versioning;

namespace Shared.Interfaces
{
    /// <summary>
    /// Where the running program lives and keeps its files, and which version is running.
    /// </summary>
    public interface IAppHelperService
    {
        string BaseDirectory { get; }
        string PermanentDirectory { get; }
        string PermanentDataDirectory { get; }
        string LogsDirectory { get; }
        RuntimeEnvironment Environment { get; }
        bool IsInstalled { get; }
        SemanticVersion? InstalledVersion { get; }
        SemanticVersion RuntimeVersion { get; }
    }
}
