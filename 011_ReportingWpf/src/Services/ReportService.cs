/*
 * Warms up FastReport's script compiler ahead of first use.
 */
using System.Diagnostics;
using FastReport.Utils;
using Reporting.Interfaces;

namespace Reporting.Wpf.Services;

public class ReportService : IReportService
{
    /// <summary>
    /// These attributes keep the debugger from stepping into Warmup.
    /// </summary>
    [DebuggerHidden]
    [DebuggerStepThrough]
    public void Warmup()
    {
        Config.CompilerWarmup();
    }
}
