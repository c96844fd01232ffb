using System.Collections;

namespace Reporting.Interfaces;

/// <summary>
/// One report to load, fill with data and print (Reporting.Wpf.Printing.Report).
/// </summary>
public interface IReport
{
    string Printer { get; set; }
    bool ShowDialog { get; set; }
    void Load(string fileName);
    bool Prepare();
    void Print();
    void PrintPrepared();
    void RegisterData(IEnumerable data, string name);
}
