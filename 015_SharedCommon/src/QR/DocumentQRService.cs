using System.Text.Json;
using Shared.Data.Entities;

namespace Shared.QR;

/// <summary>
/// Reads the documents a complete multi-part QR series carries: the parts' data joined in order is
/// a JSON list of documents.
/// </summary>
public class DocumentQRService
{
    public List<Document> DeserializeDocuments(QRCodeSeries series)
    {
        if (!series.IsComplete())
            throw new InvalidOperationException("Série de códigos QR incompleta");

        return JsonSerializer.Deserialize<List<Document>>(series.GetData()) ?? [];
    }
}
