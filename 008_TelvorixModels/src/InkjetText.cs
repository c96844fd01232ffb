/*
 * Immutable record pairing an id with a label, both required at creation.
 */
namespace Telvorix.Models;

public record InkjetText
{
    public required string Id { get; init; }
    public required string Label { get; init; }
}
