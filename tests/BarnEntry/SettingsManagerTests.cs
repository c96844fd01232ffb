/*
 * Checks BarnEntry's SettingsManager in a per-user data folder that TemporaryUserData points
 * XDG_DATA_HOME at. It covers a save and load round trip, the environment-named settings file
 * winning over the plain appsettings.json, and CopyBaseSettings refusing to seed a copy that is
 * not installed. The collection has parallelization turned off, so tests that change this
 * process-wide variable never overlap.
 */
using BarnEntry.Configuration;
using Shared.Common.Enums;
using Shared.Services;
using Xunit;

namespace Tests.BarnEntry;

/// <summary>
/// Points the per-user data folder (XDG_DATA_HOME) at a fresh temporary directory while a test runs;
/// the tests that use it share one collection so they never run side by side.
/// </summary>
public sealed class TemporaryUserData : IDisposable
{
    public string Directory { get; } = Path.Combine(Path.GetTempPath(), "barnentry-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Read when the instance is built, before the constructor overwrites the variable, so Dispose
    /// can restore it, even if it was unset.
    /// </summary>
    private readonly string? _previous = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

    public TemporaryUserData()
    {
        System.IO.Directory.CreateDirectory(Directory);
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory);
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", _previous);
        // Clearing the SQLite pools releases pooled connections that still hold files in the
        // folder, so the recursive delete can remove it.
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        System.IO.Directory.Delete(Directory, true);
    }
}

[CollectionDefinition("BarnEntry", DisableParallelization = true)]
public class BarnEntryCollection { }

[Collection("BarnEntry")]
public class SettingsManagerTests
{
    [Fact]
    public void SavedSettingsLoadBack()
    {
        using var userData = new TemporaryUserData();
        var manager = new SettingsManager(new AppHelperService(ApplicationType.BarnEntry, false, null));

        // A round trip of host, port and an empty-guid terminal id; HasSettings must then report
        // true.
        manager.SaveSettings(new AppSettings { ApiHost = "127.0.0.1", ApiPort = 5123, TerminalId = Guid.Empty.ToString() });

        Assert.True(manager.HasSettings());
        var loaded = manager.LoadSettings();
        Assert.Equal(("127.0.0.1", 5123, Guid.Empty.ToString()), (loaded.ApiHost, loaded.ApiPort, loaded.TerminalId));
    }

    [Fact]
    public void EnvironmentFileWinsOverPlainFileAndTakesTheSave()
    {
        using var userData = new TemporaryUserData();
        var helper = new AppHelperService(ApplicationType.BarnEntry, false, null);
        var manager = new SettingsManager(helper);
        File.WriteAllText(Path.Combine(helper.PermanentDirectory, "appsettings.json"), """{ "ApiHost": "plain", "ApiPort": 1 }""");
        // Both files go into the helper's PermanentDirectory, and the second file's name is built
        // from the helper's Environment.
        File.WriteAllText(Path.Combine(helper.PermanentDirectory, $"appsettings.{helper.Environment}.json"), """{ "ApiHost": "env", "ApiPort": 2 }""");

        Assert.Equal("env", manager.LoadSettings().ApiHost);

        manager.SaveSettings(new AppSettings { ApiHost = "saved", ApiPort = 3 });
        Assert.Equal("saved", manager.LoadSettings().ApiHost);
        // The save lands where the environment file wins, so the plain file still holds "plain".
        Assert.Contains("plain", File.ReadAllText(Path.Combine(helper.PermanentDirectory, "appsettings.json")));
    }

    [Fact]
    public void NotInstalledCopyNeverSeedsFromBaseDirectory()
    {
        using var userData = new TemporaryUserData();
        var helper = new AppHelperService(ApplicationType.BarnEntry, false, null);

        // A copy that is not installed reports false and copies nothing.
        Assert.False(new SettingsManager(helper).CopyBaseSettings());
    }
}
