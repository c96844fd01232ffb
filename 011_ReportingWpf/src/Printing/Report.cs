/*
 * Wraps a FastReport report behind IReport, forwarding each member to one inner instance. Printer
 * and ShowDialog map onto its PrintSettings.
 */
using System.Collections;
using Reporting.Interfaces;

namespace Reporting.Wpf.Printing;

public class Report : IReport
{
    private readonly FastReport.Report _report;

    public Report()
    {
        _report = new FastReport.Report();
    }

    public string Printer
    {
        get => _report.PrintSettings.Printer;
        set => _report.PrintSettings.Printer = value;
    }

    public bool ShowDialog {
        get => _report.PrintSettings.ShowDialog;
        set => _report.PrintSettings.ShowDialog = value;
    }

    public void Load(string fileName)
    {
        _report.Load(fileName);
    }

    /// <summary>
    /// Returns FastReport's result from building the pages that PrintPrepared later prints.
    /// </summary>
    public bool Prepare()
    {
        return _report.Prepare();
    }

    public void Print()
    {
        _report.Print();
    }

    public void PrintPrepared()
    {
        _report.PrintPrepared();
    }

    public void RegisterData(IEnumerable data, string name)
    {
        _report.RegisterData(data, name);
    } 
}
