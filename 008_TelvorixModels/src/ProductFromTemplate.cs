namespace Telvorix.Models;

/// <summary>
/// Carries no Id, package, grades or inkjet text. Equality compares PlannedLanes by reference, not
/// by its entries.
/// </summary>
public record ProductFromTemplate
{
    public required DateTime? StartDateTime { get; init; } // Least important information
    public required DateTime? StopDateTime { get; init; } // Least important information
    public required string Name { get; init; } // 15 * 8 -> size in pma is 15
    public required string ExternalId1 { get; init; } // Reference for the PC and only to use by the host 8 * 8
    public required int ExternalId2 { get; init; } // Reference for the PC and only to use by the host 4 * 8
    public required List<string> PlannedLanes { get; init; } // 6 * 8
    /// <summary>
    /// This must be set, though null is allowed.
    /// </summary>
    public required DateTime? BestBeforeDate { get; init; } // Ware with dates are: ddmmyy 6 * 8
    public required ulong AmountOfEggs { get; init; } // Amount of eggs in the product
}
