namespace Shared.QR;

/// <summary>
/// One code of a multi-part QR series ("mpQR"): its number, the series' total and its share of the data.
/// </summary>
public class QRCodePart(int partNumber, int totalParts, string data)
{
    public int PartNumber { get; } = partNumber;
    public int TotalParts { get; } = totalParts;
    public string Data { get; } = data;
}
