namespace Shared.QR;

/// <summary>
/// The parts of one multi-part QR series as they are read. A part read twice counts once.
/// </summary>
public class QRCodeSeries
{
    private readonly SortedDictionary<int, QRCodePart> _parts = new();

    public void AddPart(QRCodePart part)
    {
        _parts[part.PartNumber] = part;
    }

    public int CountParts() => _parts.Count;

    public int TotalExpectedParts() => _parts.Count == 0 ? 0 : _parts.Values.Max(p => p.TotalParts);

    public bool IsComplete() => _parts.Count > 0 && _parts.Count == TotalExpectedParts();

    /// <summary>
    /// The data of every part in part order.
    /// </summary>
    public string GetData() => string.Concat(_parts.Values.Select(p => p.Data));
}
