/*
 * Describes one lane: its run times, identifiers, selected grades and lanes, inkjet text,
 * best-before date and egg count, with comma-joined string views of the two lists.
 */
namespace Telvorix.Models;

public record Lane
{
    public required DateTime StartDateTime { get; init; }
    public required DateTime? StopDateTime { get; init; }
    public required int LaneNumber { get; init; }
    public required string Name { get; init; }
    public required string Type { get; init; }
    public required string PackageName { get; init; }
    public required UInt64 Id { get; init; }
    public required string ExternalId1 { get; init; }
    public required int ExternalId2 { get; init; }
    public required List<string> SelectedGrades { get; init; }
    public required InkjetText InkjetText { get; init; }
    public required string PackPrintLayoutId { get; init; }
    /// <summary>
    /// Unlike the other members, this one has a setter, so the list can be replaced after creation.
    /// </summary>
    public required List<string> SelectedLanes { get; set; }
    public required DateTime? BestBeforeDate { get; init; }
    public required UInt64 AmountOfEggs { get; init; }
    public required UInt64? SupplyId { get; init; }
    /// <summary>
    /// Joining an empty list yields an empty string.
    /// </summary>
    public string SelectedGradesStr => string.Join(",", SelectedGrades);

    public string SelectedLanesStr => string.Join(",", SelectedLanes);
}
