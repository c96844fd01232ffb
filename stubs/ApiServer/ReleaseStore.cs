using System.Security.Cryptography;
using NuGet.Versioning;

namespace ApiServer;

/// <summary>
/// Stands in for the API server's releases: the version it reports, and the application update
/// packages of a folder, each named with its version (BarnEntry-1.2.0-full.nupkg).
/// </summary>
public class ReleaseStore
{
    private readonly string _directory;

    public ReleaseStore(string directory, string version)
    {
        _directory = directory;
        Version = SemanticVersion.Parse(version);
    }

    public SemanticVersion Version { get; set; }

    public List<(string Path, SemanticVersion Version)> Packages()
    {
        if (!Directory.Exists(_directory)) return [];
        return Directory.GetFiles(_directory)
            .Select(path => (Path: path, Version: Path.GetFileNameWithoutExtension(path).Split('-')
                .Select(part => SemanticVersion.TryParse(part, out var v) ? v : null).FirstOrDefault(v => v is not null)))
            .Where(p => p.Version is not null)
            .Select(p => (p.Path, p.Version!))
            .OrderBy(p => p.Item2)
            .ToList();
    }

    /// <summary>The package of the version reported, else the newest.</summary>
    public string? CurrentPackage()
    {
        var packages = Packages();
        return packages.Where(p => p.Version == Version).Select(p => p.Path).FirstOrDefault() ?? packages.Select(p => p.Path).LastOrDefault();
    }

    public static string Checksum(string path)
    {
        using var stream = File.OpenRead(path);
        return Convert.ToHexString(SHA256.HashData(stream));
    }
}
