// Stand-in for FastReport's export filters (the FastReport package is not served here). With no
// report engine there are no prepared pages, so an export writes nothing to its stream.
using System.IO;

namespace FastReport.Export
{
    public abstract class ExportBase
    {
        public virtual void Export(Report report, Stream stream)
        {
        }
    }
}

namespace FastReport.Export.Pdf
{
    public class PDFExport : ExportBase
    {
    }
}
