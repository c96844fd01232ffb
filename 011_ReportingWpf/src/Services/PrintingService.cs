/*
 * Lists installed printer names and hands out new report wrappers for printing.
 */
using System.Collections.Generic;
using Reporting.Interfaces;
using Reporting.Wpf.Printing;

namespace Reporting.Wpf.Services;

public class PrintingService : IPrintingService
{
    public List<string> GetPrinters()
    {
        var result = new List<string>();
        foreach (var printer in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
        {
            // Each entry of InstalledPrinters is a printer name.
            result.Add(printer.ToString());
        }
        return result;
    }

    public IReport GetReport()
    {
        return new Report();
    }
}
