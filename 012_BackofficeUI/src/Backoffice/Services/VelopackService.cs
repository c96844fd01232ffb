using System.IO;
using Microsoft.Extensions.Logging;
using Velopack;
using Velopack.Logging;

namespace Backoffice.Services;

/// <summary>
/// The program's calls into Velopack: the startup hooks run first thing in Main, and the update
/// from a package the server sent (downloaded by DownloadApplicationUpdateHelper).
/// </summary>
public class VelopackService
{
    /// <summary>
    /// Runs Velopack's startup code (install/update hooks exit the process there) without applying
    /// a pending update on startup. onRestarted is called when this start follows an update restart.
    /// </summary>
    public void Run(ILogger logger, Action onRestarted)
    {
        VelopackApp.Build().SetAutoApplyOnStartup(false)
            .OnBeforeUpdateFastCallback(v => logger.LogInformation($"BeforeUpdateFastCallback: {v}"))
            .OnAfterUpdateFastCallback(v => logger.LogInformation($"AfterUpdateFastCallback: {v}"))
            .OnRestarted(v =>
            {
                onRestarted();
                logger.LogInformation($"Restarted: {v}");
            })
            .SetLogger(new VelopackLogger(logger))
            .Run();
    }

    /// <summary>
    /// Applies the update package at localZipPath and restarts the program. Returns false, with
    /// nothing applied, when the package carries no version.
    /// </summary>
    public bool ApplyUpdatesAndRestart(string localZipPath)
    {
        var zipPackage = new Velopack.NuGet.ZipPackage(localZipPath);
        var asset = VelopackAsset.FromZipPackageNoChecksum(zipPackage);
        if (asset.Version is null)
            return false;

        var updateManager = new UpdateManager(Path.GetFullPath(localZipPath));
        updateManager.ApplyUpdatesAndRestart(asset, null);
        return true;
    }

    /// <summary>Writes Velopack's diagnostics to the program's log.</summary>
    private class VelopackLogger(ILogger logger) : IVelopackLogger
    {
        public void Log(VelopackLogLevel logLevel, string? message, Exception? exception)
        {
            logger.Log((LogLevel)logLevel, exception, "{Message}", message);
        }
    }
}
