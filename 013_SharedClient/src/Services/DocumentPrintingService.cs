using System.Collections;
using Reporting.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services
{
    /// <summary>
    /// Prints a document held in the local database with a stored layout, on this machine's
    /// printer (the terminal's document printer and layout).
    /// </summary>
    public class DocumentPrintingService
    {
        private readonly IDocumentService _documentService;
        private readonly IReportFileService _reportFileService;
        private readonly IReportManager _reportManager;

        public DocumentPrintingService(IDocumentService documentService, IReportFileService reportFileService, IReportManager reportManager)
        {
            _documentService = documentService;
            _reportFileService = reportFileService;
            _reportManager = reportManager;
        }

        /// <summary>
        /// The layout is named by its Id as text; the document fills the layout's "Document" data
        /// set. The document is read from the local database, so one the server has not received
        /// yet (notSynced) prints the same.
        /// </summary>
        public async Task PrintDocument(Guid documentId, string printer, string reportFileId, int numCopies, bool notSynced)
        {
            var reportFile = await _reportFileService.FindByIdAsync(Guid.Parse(reportFileId), false)
                ?? throw new Exception("Relatório de documento não encontrado");
            var document = await _documentService.FindByIdAsync(documentId, ["DocumentLines"])
                ?? throw new Exception("Documento não encontrado");

            var data = new Dictionary<string, IEnumerable> { { "Document", new[] { document } } };
            await _reportManager.Print(reportFile, printer, numCopies, data);
        }
    }
}
