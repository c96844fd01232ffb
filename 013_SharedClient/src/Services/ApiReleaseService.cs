using System.Security.Cryptography;
using NuGet.Versioning;
using Shared.Client.Interfaces;

namespace Shared.Client.Services;

/// <summary>
/// Releases as the server holds them: the server's own update, and the application update
/// package, downloaded in chunks into the temporary folder.
/// </summary>
public class ApiReleaseService
{
    private readonly IApiClient _apiClient;

    public ApiReleaseService(IApiClient apiClient)
    {
        _apiClient = apiClient;
    }

    public async Task<SemanticVersion?> CheckForServerUpdatesAsync()
    {
        return await _apiClient.Hub.Release_CheckForServerUpdatesAsync();
    }

    public async Task ApplyServerUpdateAsync(SemanticVersion version)
    {
        await _apiClient.Hub.Release_ApplyServerUpdateAsync(version);
    }

    /// <summary>
    /// Returns the path of the downloaded package, or null when the server has none or the file
    /// does not match the checksum it sent.
    /// </summary>
    public async Task<string?> DownloadApplicationUpdate(IProgress<int> progress, CancellationToken cancellationToken)
    {
        string? path = null;
        string? checksum = null;
        FileStream? file = null;
        try
        {
            await foreach (var chunk in _apiClient.Hub.Release_DownloadApplicationUpdate(cancellationToken))
            {
                if (chunk.IsFirst)
                {
                    var directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Updates")).FullName;
                    path = Path.Combine(directory, Path.GetFileName(chunk.FileName));
                    checksum = chunk.Checksum;
                    file = File.Create(path);
                }
                if (file is null) return null;

                await file.WriteAsync(Convert.FromBase64String(chunk.EncodedChunk), cancellationToken);
                progress.Report(chunk.TotalBytes == 0 ? 100 : (int)(chunk.ProcessedBytes * 100 / chunk.TotalBytes));
                if (chunk.IsLast) break;
            }
        }
        finally
        {
            if (file is not null) await file.DisposeAsync();
        }

        if (path is null) return null;
        await using var written = File.OpenRead(path);
        var hash = Convert.ToHexString(await SHA256.HashDataAsync(written, cancellationToken));
        return string.Equals(hash, checksum, StringComparison.OrdinalIgnoreCase) ? path : null;
    }
}
