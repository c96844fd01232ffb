/*
 * Declares a single parameterless Warmup call and nothing else.
 */
namespace Reporting.Interfaces;

public interface IReportService
{
    void Warmup();
}
