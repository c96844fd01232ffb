/*
 * Immutable record linking a production system's id and name to a grader string id; all three
 * values must be set when it is created.
 */
namespace Shared.Client.Wpf.Models;

public record EggGraderProductionSystemMappingModel
{
    public required Guid EggProductionSystemId { get; init; }
    public required string EggProductionSystemName { get; init; }
    public required string EggGraderStringId { get; init; }
}
