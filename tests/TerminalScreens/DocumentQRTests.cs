/*
 * Checks that a multi-part QR series rebuilds a list of documents, whatever order its parts are
 * scanned in, and that an incomplete series is refused.
 */
using System.Text.Json;
using Shared.Data.Entities;
using Shared.QR;
using Xunit;

namespace Tests.TerminalScreens;

/// <summary>
/// Transport receipt by QR: the parts of a multi-part series, read in any order, give back the documents.
/// </summary>
public class DocumentQRTests
{
    private static readonly Guid Id = Guid.NewGuid();

    private static (QRCodePart, QRCodePart) TwoParts()
    {
        var json = JsonSerializer.Serialize(new List<Document> { new() { Id = Id, DocumentTypeCode = "GT", Number = 7 } });
        // Integer halving splits the JSON into parts 1 and 2 of 2. A 101-character string, for
        // example, gives 50 and 51 characters, and joined by part number they restore the JSON.
        int half = json.Length / 2;
        return (new QRCodePart(1, 2, json[..half]), new QRCodePart(2, 2, json[half..]));
    }

    [Fact]
    public void Complete_series_read_out_of_order_gives_the_documents()
    {
        var (first, second) = TwoParts();
        var series = new QRCodeSeries();
        series.AddPart(second);
        series.AddPart(first);

        var document = Assert.Single(new DocumentQRService().DeserializeDocuments(series));
        Assert.Equal((Id, "GT", 7), (document.Id, document.DocumentTypeCode, document.Number));
    }

    [Fact]
    public void A_part_read_twice_counts_once_and_the_series_stays_incomplete()
    {
        var (first, _) = TwoParts();
        var series = new QRCodeSeries();
        series.AddPart(first);
        // Adding the same part number twice does not raise the count.
        series.AddPart(first);

        Assert.Equal((1, 2, false), (series.CountParts(), series.TotalExpectedParts(), series.IsComplete()));
        // An incomplete series makes the service throw rather than parse partial JSON.
        Assert.Throws<InvalidOperationException>(() => new DocumentQRService().DeserializeDocuments(series));
    }
}
