/*
 * Lists the printer names and supplies the IReport to load and print.
 */
namespace Reporting.Interfaces;

public interface IPrintingService
{
    List<string> GetPrinters();
    IReport GetReport();
}
