using Shared.Client.Interfaces;
using Shared.Common.Dtos;

namespace Shared.Client.Services;

/// <summary>
/// Prints on the server's printers: each request names what to print, the layout (a stored
/// report file), the printer and the number of copies, and the server prints it.
/// </summary>
public class ApiDocumentPrintingService(IApiClient apiClient)
{
    /// <summary>The document with the layout named by its Id as text.</summary>
    public Task PrintDocument(Guid documentId, string printer, string reportFileId, int numCopies = 1) => apiClient.Hub.Printing_PrintDocumentAsync(documentId, printer, reportFileId, numCopies);

    /// <summary>The pallet labels of a document.</summary>
    public Task PrintLabels(Guid documentId, string printer, Guid? reportFileId, int numCopies) => apiClient.Hub.Printing_PrintLabelsAsync(documentId, printer, reportFileId, numCopies);

    public Task PrintPackagingLabel(PackagingLabelDto packagingLabel, string printer, Guid? reportFileId, int numCopies) => apiClient.Hub.Printing_PrintPackagingLabelAsync(packagingLabel, printer, reportFileId, numCopies);
}
