namespace Telvorix.Models;

public record ProductTemplate
{
    public required string Name { get; init; } // Only alfanumeric
    public required string Type { get; init; }
    public required string PackTelvorixCode { get; init; }
    public required string PackageName { get; init; }
    public required ulong Id { get; init; } // Unique ID of the template -> UInt64
    public required string ExternalId1 { get; init; } // Reference for the PC and only to use by the host
    public required int ExternalId2 { get; init; } // Reference for the PC and only to use by the host
    public required List<string> SelectedGrades { get; init; }
    public required InkjetText InkjetText { get; init; }
    /// <summary>
    /// Rebuilt on every read. For example, ["A","B"] gives "A,B", and an empty list gives an empty
    /// string.
    /// </summary>
    public string SelectedGradesStr => string.Join(",", SelectedGrades); // only for frontend
}
