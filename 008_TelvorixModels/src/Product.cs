namespace Telvorix.Models;

/// <summary>
/// Records compare the grade and lane lists by reference, so products whose lists hold the same
/// entries are still unequal.
/// </summary>
public record Product
{
    /// <summary>
    /// Required forces both times to be set, but either may be null.
    /// </summary>
    public required DateTime? StartDateTime { get; init; }
    public required DateTime? StopDateTime { get; init; }
    public required string Name { get; init; } // 15 * 8 -> size in pma is 15
    public required string Type { get; init; } // Local Free Pack which can be hardcoded for now
    public required string PackageName { get; init; } // 15 * 8
    public required ulong Id { get; init; } // Unique ID of the product -> Uint64
    public required string ExternalId1 { get; init; } // Reference for the PC and only to use by the host 8 * 8
    public required int ExternalId2 { get; init; } // Reference for the PC and only to use by the host 4 * 8
    public required List<string> SelectedGrades { get; init; } // 5 * 8
    public required InkjetText InkjetText { get; init; } // Only for second product template
    public required string PackPrintLayoutId { get; init; } // 20 * 8
    public required List<string> SelectedLanes { get; init; } // 6 * 8
    public required DateTime? BestBeforeDate { get; init; } // Ware with dates are: ddmmyy 6 * 8
    public required ulong AmountOfEggs { get; init; } // Amount of eggs in the product
}
