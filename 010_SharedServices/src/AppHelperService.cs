using System.Reflection;
using Shared.Common.Enums;
using Shared.Interfaces;
using NuGet.Versioning;

namespace Shared.Services;

/// <summary>
/// Settings, database and logs live in the user's local application data, in a folder named after
/// the program, so they survive reinstalls; an installed copy runs as Production, any other as
/// Development. Versions are given as the server reports its own (NuGet.Versioning), so the two
/// compare.
/// </summary>
public class AppHelperService : IAppHelperService
{
    public string BaseDirectory { get; } = AppContext.BaseDirectory;
    public string PermanentDirectory { get; }
    public string PermanentDataDirectory => PermanentDirectory;
    public string LogsDirectory { get; }
    public RuntimeEnvironment Environment { get; }
    public bool IsInstalled { get; }
    public SemanticVersion? InstalledVersion { get; }
    public SemanticVersion RuntimeVersion { get; }

    public AppHelperService(ApplicationType applicationType, bool isInstalled, Velopack.SemanticVersion? installedVersion)
    {
        IsInstalled = isInstalled;
        InstalledVersion = installedVersion is null ? null : SemanticVersion.Parse(installedVersion.ToFullString());
        Environment = isInstalled ? RuntimeEnvironment.Production : RuntimeEnvironment.Development;

        // The informational version carries the package version as built (prerelease label and
        // all); the assembly version stands in where it is missing.
        var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
        var version = assembly.GetName().Version ?? new Version(0, 0, 0);
        RuntimeVersion = SemanticVersion.TryParse(assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? "", out var informational)
            ? informational : new SemanticVersion(version.Major, version.Minor, Math.Max(version.Build, 0));

        PermanentDirectory = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData,
            System.Environment.SpecialFolderOption.Create), applicationType.ToString());
        LogsDirectory = Path.Combine(PermanentDirectory, "Logs");
        Directory.CreateDirectory(LogsDirectory);
    }
}
