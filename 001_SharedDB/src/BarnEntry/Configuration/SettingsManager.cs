/*
 * Seeds, loads and saves the JSON settings behind AppSettings. Template files in the base
 * directory are copied into the permanent directory, which holds the files that are actually read
 * and written; each directory has a plain appsettings.json and an environment-specific variant.
 * LoadSettings seeds through HasSettings and CopyBaseSettings, then reads the environment file in
 * preference to the plain one, and SaveSettings writes back by the same rule.
 */
using Shared.Interfaces;
using System.Text.Json;

namespace BarnEntry.Configuration
{
    public class SettingsManager
    {
        private readonly IAppHelperService _appHelperService;
        private readonly string _permanentSettingsPath;
        private readonly string _permanentEnvSettingsPath;
        private readonly string _baseSettingsPath;
        private readonly string _baseEnvSettingsPath;

        public SettingsManager(IAppHelperService appHelperService)
        {
            _appHelperService = appHelperService;

            _permanentSettingsPath = Path.Combine(_appHelperService.PermanentDirectory, "appsettings.json");
            _permanentEnvSettingsPath = Path.Combine(_appHelperService.PermanentDirectory, $"appsettings.{_appHelperService.Environment}.json");

            _baseSettingsPath = Path.Combine(_appHelperService.BaseDirectory, "appsettings.json");
            _baseEnvSettingsPath = Path.Combine(_appHelperService.BaseDirectory, $"appsettings.{_appHelperService.Environment}.json");

        }

        /// <summary>
        /// Used only by SaveSettings for indented output; LoadSettings deserializes with default
        /// options, so JSON property names must match AppSettings case-sensitively.
        /// </summary>
        private readonly JsonSerializerOptions _serializerOptions = new JsonSerializerOptions
        {
            WriteIndented = true
        };

        /// <summary>
        /// A base environment file that has not yet been copied makes this return false even when
        /// the permanent plain file exists. For example, a permanent appsettings.json alongside a
        /// base appsettings.Production.json gives false, so LoadSettings attempts the copy.
        /// </summary>
        public bool HasSettings()
        {
            if (File.Exists(_permanentEnvSettingsPath))
                return true;

            if (File.Exists(_baseEnvSettingsPath))
                return false;

            return File.Exists(_permanentSettingsPath);
        }

        public bool CopyBaseSettings()
        {
            if (!_appHelperService.IsInstalled)
                return false; // we should not copy settings in debug mode to not overwrite the "development" settings in bin folder

            if (!File.Exists(_baseSettingsPath) && !File.Exists(_baseEnvSettingsPath))
                return false;

            if (File.Exists(_permanentSettingsPath) && File.Exists(_permanentEnvSettingsPath))
                return false;

            try
            {
                // Each copy runs only when its permanent target is missing, so existing settings
                // are never overwritten; true means no exception was thrown, not that a file was
                // copied.
                if (File.Exists(_baseSettingsPath) && !File.Exists(_permanentSettingsPath))
                    File.Copy(_baseSettingsPath, _permanentSettingsPath);

                if (File.Exists(_baseEnvSettingsPath) && !File.Exists(_permanentEnvSettingsPath))
                    File.Copy(_baseEnvSettingsPath, _permanentEnvSettingsPath);

                return true;
            }
            catch
            {
                // Ignore all exceptions
            }

            return false;
        }

        public AppSettings LoadSettings()
        {
            if (!HasSettings())
            {
                CopyBaseSettings();
            }

            if (HasSettings())
            {
                var settingsPath = _permanentEnvSettingsPath;
                if (!File.Exists(settingsPath))
                    settingsPath = _permanentSettingsPath;

                if (!File.Exists(settingsPath))
                    return new AppSettings();

                string json = File.ReadAllText(settingsPath);

                // A JSON literal null yields null and falls back to defaults; malformed JSON and
                // read errors are not caught here.
                var settings = JsonSerializer.Deserialize<AppSettings>(json);

                return settings ?? new AppSettings();
            }

            return new AppSettings();
        }

        public void SaveSettings(AppSettings settings)
        {
            string json = JsonSerializer.Serialize(settings, _serializerOptions);
            // Writes only to the permanent directory; if the environment file is absent, the plain
            // file is created or overwritten.
            var settingsPath = _permanentEnvSettingsPath;
            if (!File.Exists(settingsPath))
                settingsPath = _permanentSettingsPath;

            File.WriteAllText(settingsPath, json);
        }
    }
}
