using System.Collections;
using Shared.Data.Entities;

namespace Reporting.Interfaces;

/// <summary>
/// Prints, exports and designs a stored report layout with named data sets (Reporting.Wpf's ReportManager).
/// </summary>
public interface IReportManager
{
    void Init();
    Task<byte[]> Export(ReportFile reportFile, string printer, Dictionary<string, IEnumerable>? data);
    Task Print(ReportFile reportFile, string printer, int numCopies, Dictionary<string, IEnumerable>? data);
    Task<bool> Design(ReportFile reportFile, Dictionary<string, IEnumerable>? data, Func<ReportFile, Task>? callback);
}
