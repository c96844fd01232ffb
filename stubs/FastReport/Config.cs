// Stand-in for FastReport.Utils (Config, DesignerSettings, Res) (the FastReport package is not
// served here): the designer events the callers hook, the locale they choose, which has no designer
// text to translate, and the compiler warmup, which has no script compiler to warm.
using System.Globalization;

namespace FastReport.Utils
{
    public class OpenSaveDialogEventArgs : EventArgs
    {
    }

    public class OpenSaveReportEventArgs : EventArgs
    {
        public OpenSaveReportEventArgs(Report report)
        {
            Report = report;
        }

        public Report Report { get; }
    }

    public class DesignerSettings
    {
        public event EventHandler? DesignerLoaded;
        public event EventHandler? DesignerClosed;
        public event EventHandler<OpenSaveDialogEventArgs>? CustomOpenDialog;
        public event EventHandler<OpenSaveDialogEventArgs>? CustomSaveDialog;
        public event EventHandler<OpenSaveReportEventArgs>? CustomOpenReport;
        public event EventHandler<OpenSaveReportEventArgs>? CustomSaveReport;

        internal void OnDesignerLoaded(object sender) => DesignerLoaded?.Invoke(sender, EventArgs.Empty);
        internal void OnDesignerClosed(object sender) => DesignerClosed?.Invoke(sender, EventArgs.Empty);
    }

    public static class Config
    {
        public static DesignerSettings DesignerSettings { get; } = new();

        public static void CompilerWarmup()
        {
        }
    }

    public static class Res
    {
        public static void LoadLocale(CultureInfo culture)
        {
        }
    }
}
